/// <summary>
/// Exposes source-control and version details as compile-time constants grouped in nested classes,
/// so callers read them directly with no runtime lookup.
/// </summary>
internal class ThisAssembly
{
	public ThisAssembly()
	{
	}

	public class Git
	{
		/// <summary>
		/// IsDirtyString repeats IsDirty as text, so the two must be changed together.
		/// </summary>
		public const bool IsDirty = false;
		public const string IsDirtyString = "false";
		public const string RepositoryUrl = "https://repo.example/dev/EthernetIpTool.git";
		public const string Branch = "undefined";
		public const string Commit = "24ff196";
		public const string Sha = "24ff196a2e0a50c7697c3cdb873958a3b56e91b9";
		public const string CommitDate = "2021-09-23T14:49:17+02:00";
		public const string Commits = "0";
		public const string Tag = "1.2.1-zenleto05";
		public const string BaseTag = "1.2.1-zenleto05";

		public Git()
		{
		}

		/// <summary>
		/// The numeric part of BaseTag, split into Major, Minor and Patch strings.
		/// </summary>
		public class BaseVersion
		{
			public const string Major = "1";
			public const string Minor = "2";
			public const string Patch = "1";

			public BaseVersion()
			{
			}
		}

		public class SemVer
		{
			public const string Major = "1";
			public const string Minor = "2";
			public const string Patch = "1";
			public const string Label = "zenleto05";
			/// <summary>
			/// DashLabel is Label with a leading dash. Appending it to Major.Minor.Patch ("1.2.1" +
			/// "-zenleto05") gives the Tag value.
			/// </summary>
			public const string DashLabel = "-zenleto05";
			public const string Source = "Tag";

			public SemVer()
			{
			}
		}
	}
}
