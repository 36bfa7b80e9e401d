// Stand-in for the third-party PropertyGridEx control (not served by any registry): a PropertyGrid
// that shows a list of CustomProperty rows through a custom type descriptor, with drop-down choices
// and a click handler per row, and a tool strip of its own whose first five items are the grid's
// buttons (hosts remove or extend them).
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;

namespace PropertyGridEx
{
    public class PropertyGridEx : PropertyGrid
    {
        private bool _showCustomProperties;

        public PropertyGridEx()
        {
            ToolbarVisible = false;
            ToolStrip = new ToolStrip { Dock = DockStyle.None, GripStyle = ToolStripGripStyle.Hidden };
            ToolStrip.Items.AddRange(new ToolStripItem[]
            {
                new ToolStripButton("Categorized", null, (s, e) => PropertySort = PropertySort.Categorized),
                new ToolStripButton("Alphabetical", null, (s, e) => PropertySort = PropertySort.Alphabetical),
                new ToolStripSeparator(),
                new ToolStripButton("Property pages") { Enabled = false },
                new ToolStripSeparator()
            });
            ToolStrip.SizeChanged += (s, e) => PerformLayout();
            Controls.Add(ToolStrip);
        }

        /// <summary>The rows shown while ShowCustomProperties is set.</summary>
        public CustomPropertyCollection Item { get; } = new CustomPropertyCollection();

        public ToolStrip ToolStrip { get; }

        public bool ShowCustomProperties
        {
            get { return _showCustomProperties; }
            set
            {
                _showCustomProperties = value;
                SelectedObject = value ? Item : null;
            }
        }

        /// <summary>
        /// In this stub the setting is only stored and nothing reads it, whereas the real
        /// PropertyGridEx widens the label column to fit the longest row name when it is set.
        /// </summary>
        public bool AutoSizeProperties { get; set; }

        /// <summary>The base property is protected; hosts set it.</summary>
        public new bool DrawFlatToolbar
        {
            get { return base.DrawFlatToolbar; }
            set { base.DrawFlatToolbar = value; }
        }

        /// <summary>
        /// In this stub these two are new labels that are never placed on the grid, so text set on
        /// them is not shown, whereas the real PropertyGridEx hands out the labels of the grid's
        /// own description pane.
        /// </summary>
        public Label DocCommentTitle { get; } = new Label();

        public Label DocCommentDescription { get; } = new Label();

        /// <summary>
        /// In this stub the image is only stored and never drawn, whereas the real PropertyGridEx
        /// shows it in the description pane.
        /// </summary>
        public Image DocCommentImage { get; set; }

        /// <summary>Shows the rows as they are now.</summary>
        public override void Refresh()
        {
            if (_showCustomProperties)
            {
                SelectedObject = null;
                SelectedObject = Item;
            }
            base.Refresh();
        }

        /// <summary>The tool strip spans the grid; the grid's own parts go below it.</summary>
        protected override void OnLayout(LayoutEventArgs e)
        {
            if (ToolStrip != null)
                ToolStrip.Width = ClientSize.Width;
            if (ToolStrip != null && Padding.Top != ToolStrip.Bottom)
                Padding = new Padding(0, ToolStrip.Visible ? ToolStrip.Bottom : 0, 0, 0);
            base.OnLayout(e);
        }
    }

    public class CustomPropertyCollection : CollectionBase, ICustomTypeDescriptor
    {
        public int Add(CustomProperty customProperty) => List.Add(customProperty);

        public CustomProperty this[int index] => (CustomProperty)List[index];

        public PropertyDescriptorCollection GetProperties(Attribute[] attributes) =>
            new PropertyDescriptorCollection(List.Cast<CustomProperty>()
                .Where(p => p.Visible)
                .Select((p, i) => (PropertyDescriptor)new CustomProperty.CustomPropertyDescriptor(p, i, attributes))
                .ToArray());

        public PropertyDescriptorCollection GetProperties() => GetProperties(new Attribute[0]);
        public AttributeCollection GetAttributes() => TypeDescriptor.GetAttributes(this, true);
        public string GetClassName() => TypeDescriptor.GetClassName(this, true);
        public string GetComponentName() => TypeDescriptor.GetComponentName(this, true);
        public TypeConverter GetConverter() => TypeDescriptor.GetConverter(this, true);
        public EventDescriptor GetDefaultEvent() => TypeDescriptor.GetDefaultEvent(this, true);
        public PropertyDescriptor GetDefaultProperty() => null;
        public object GetEditor(Type editorBaseType) => TypeDescriptor.GetEditor(this, editorBaseType, true);
        public EventDescriptorCollection GetEvents(Attribute[] attributes) => TypeDescriptor.GetEvents(this, attributes, true);
        public EventDescriptorCollection GetEvents() => TypeDescriptor.GetEvents(this, true);
        public object GetPropertyOwner(PropertyDescriptor pd) => this;
    }

    public class CustomProperty
    {
        public CustomProperty(string name, object value, bool isReadOnly, string category, string description, bool visible)
        {
            Name = name;
            Value = value;
            IsReadOnly = isReadOnly;
            Category = category;
            Description = description;
            Visible = visible;
        }

        /// <summary>The row's label; several rows may share it.</summary>
        public string Name { get; set; }
        public object Value { get; set; }
        public bool IsReadOnly { get; set; }
        public string Category { get; set; }
        public string Description { get; set; }
        public bool Visible { get; set; }
        /// <summary>A value other than this is shown bold and can be reset.</summary>
        public object DefaultValue { get; set; }
        public object Tag { get; set; }
        /// <summary>The values of the row's drop-down list.</summary>
        public CustomChoices Choices { get; set; }
        /// <summary>Called by the row's "..." button; it returns the new value.</summary>
        public UICustomEventEditor.OnClick OnClick { get; set; }

        public class CustomPropertyDescriptor : PropertyDescriptor
        {
            private readonly CustomProperty _property;

            public CustomPropertyDescriptor(CustomProperty customProperty, int index, Attribute[] attributes)
                : base("Property" + index, attributes)
            {
                _property = customProperty;
            }

            public object CustomProperty => _property;

            public override string DisplayName => _property.Name;
            // Mono's grid drops a row whose label is its category's; a trailing space keeps both.
            public override string Category => _property.Category == _property.Name ? _property.Category + " " : _property.Category;
            public override string Description => _property.Description;
            public override bool IsReadOnly => _property.IsReadOnly;
            public override Type ComponentType => typeof(CustomPropertyCollection);
            public override Type PropertyType => _property.Value?.GetType() ?? typeof(string);

            public override TypeConverter Converter =>
                _property.Choices != null ? new ChoicesConverter(_property.Choices) : base.Converter;

            public override object GetEditor(Type editorBaseType) =>
                _property.OnClick != null && editorBaseType == typeof(UITypeEditor) ? new UICustomEventEditor(this) : base.GetEditor(editorBaseType);

            public override object GetValue(object component) => _property.Value;

            public override void SetValue(object component, object value)
            {
                _property.Value = value;
                OnValueChanged(component, EventArgs.Empty);
            }

            public override bool CanResetValue(object component) => _property.DefaultValue != null && !Equals(_property.Value, _property.DefaultValue);
            public override void ResetValue(object component) => SetValue(component, _property.DefaultValue);
            public override bool ShouldSerializeValue(object component) => CanResetValue(component);

            internal object Click() => _property.OnClick(this, EventArgs.Empty);
        }

        /// <summary>Offers the choices as the only values of the row.</summary>
        private class ChoicesConverter : StringConverter
        {
            private readonly CustomChoices _choices;

            public ChoicesConverter(CustomChoices choices)
            {
                _choices = choices;
            }

            public override bool GetStandardValuesSupported(ITypeDescriptorContext context) => true;
            public override bool GetStandardValuesExclusive(ITypeDescriptorContext context) => true;
            public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context) => new StandardValuesCollection(_choices);
        }
    }

    public class CustomChoices : ArrayList
    {
        public CustomChoices(string[] array, bool isSorted)
        {
            AddRange(array);
            if (isSorted)
                Sort();
        }
    }

    /// <summary>The "..." button of a row with an OnClick handler.</summary>
    public class UICustomEventEditor : UITypeEditor
    {
        public delegate object OnClick(object sender, EventArgs e);

        private readonly CustomProperty.CustomPropertyDescriptor _descriptor;

        public UICustomEventEditor(CustomProperty.CustomPropertyDescriptor descriptor)
        {
            _descriptor = descriptor;
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) => UITypeEditorEditStyle.Modal;

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value) => _descriptor.Click();
    }
}
