/// <summary>
/// Holds build metadata as compile-time constants, read by name without creating any instance: Git
/// gives repository state and tag, and its nested classes split the version into parts.
/// </summary>
internal class ThisAssembly {
	public ThisAssembly() {
	}
	public class Git {
		/// <summary>
		/// IsDirty and IsDirtyString hold the same value, one as a bool and one as text.
		/// </summary>
		public const bool IsDirty = false;
		public const string IsDirtyString = "false";
		public const string Branch = "tags/1.5.0-zenleto02^0";
		public const string Commit = "24e5b46";
		public const string Sha = "24e5b46b79a1540e3e2a25e35e49f0119bffd1ae";
		public const string Commits = "0";
		public const string Tag = "1.5.0-zenleto02";
		public const string BaseTag = "1.5.0-zenleto02";
		public Git() {
		}
		public class BaseVersion {
			public const string Major = "1";
			public const string Minor = "5";
			public const string Patch = "0";
			public BaseVersion() {
			}
		}
		public class SemVer {
			public const string Major = "1";
			public const string Minor = "5";
			public const string Patch = "0";
			public const string Label = "zenleto02";
			/// <summary>
			/// DashLabel is Label with a leading dash, so Major.Minor.Patch plus DashLabel gives
			/// 1.5.0-zenleto02, matching Tag.
			/// </summary>
			public const string DashLabel = "-zenleto02";
			public const string Source = "Tag";
			public SemVer() {
			}
		}
	}
}
