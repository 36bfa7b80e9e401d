/*
 * Edits EtherNet/IP device parameters in a property grid, showing one class section or the address
 * section at a time. SetEipParameterContainer builds one toolbar button per class, and it must run
 * after Load, because Load assigns the translation helpers. A class button fills the grid from
 * three sources in priority order: pending user edits, values last delivered through
 * UpdateParameters, then each item's own default. Before the grid switches away, or before a read
 * or write, the grid values are compared with those sources so that only real differences stay
 * pending. Read and write requests go out as events that carry the address list, and the host
 * sends the results back through UpdateParameters.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using Brarivik.Common.Logging;
using Brarivik.EthernetIpTool.EipPropertyGrid.Properties;
using PropertyGridEx;
using Brarivik.Protocols.EthernetIp;

namespace Brarivik.EthernetIpTool.EipPropertyGrid
{
    public partial class EipPropertyGrid : UserControl
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(EipPropertyGrid));

        /// <summary>
        /// Class id of the section now on screen, or -1 when no class is shown, which includes
        /// while the address section is shown; only values above zero count as a class.
        /// </summary>
        private int _displayedClass = -1;

        private EipParameterContainer _eipParameterContainer;

        private EipParameterHelpers _eipParametersHelpers;

        /// <summary>
        /// Pending edits, one entry per ParameterId plus Instance pair, each holding an internal
        /// value that differs from what the device last reported.
        /// </summary>
        private List<EipParameter> _changedParameterValues = new List<EipParameter>();

        /// <summary>
        /// The internal value each item showed the first time its class section was built; later
        /// builds never overwrite an entry.
        /// </summary>
        private List<EipParameter> _defaultParameterValues = new List<EipParameter>();

        /// <summary>
        /// Latest values reported through UpdateParameters, one entry per ParameterId plus Instance
        /// pair.
        /// </summary>
        private List<EipParameter> _currentParameterValues = new List<EipParameter>();

        /// <summary>
        /// Prefix for the ids of the synthetic instance items, so class 100 gets the id
        /// "InstanceForClass_100".
        /// </summary>
        private readonly String _instanceParameterPrefix = "InstanceForClass_";

        /// <summary>
        /// Target addresses passed with every read and write event; null until SetIpAddresses or an
        /// edit in the address section creates the list.
        /// </summary>
        private List<IPAddress> _ipAddresses;

        /// <summary>
        /// True while the address section is shown; it disables reading and writing and sends grid
        /// edits to the address list instead.
        /// </summary>
        private bool _ipSectionSelected;

        public EipPropertyGrid()
        {
            InitializeComponent();
        }

        public delegate void ReadEventHandler(Object sender, ReadEventArgs e);

        public delegate void WriteEventHandler(Object sender, WriteEventArgs e);

        public event WriteEventHandler WriteEvent;

        public event ReadEventHandler ReadEvent;

        public event Action CloseButtonPressedEvent;

        /// <summary>
        /// Used only by UpdateButtons to disable the two write buttons; the grid cells themselves
        /// stay editable.
        /// </summary>
        public bool ReadonlyMode { get; set; }

        /// <summary>
        /// Runs once when the control loads: it takes the helpers, strips the grid's own toolbar
        /// buttons, hooks the fixed buttons and applies the thread's current UI language.
        /// </summary>
        private void TE_EipPropertyGrid_Load(Object sender, EventArgs e)
        {
            _eipParametersHelpers = EipParameterHelpers.HelpersInstance;

            //entfernt die Default-Buttons runtre
            propertyGridEx.ToolStrip.Items.RemoveAt(0);
            // Removes the first five toolbar items. This relies on exactly five built-in grid
            // buttons sitting before the designer items; fewer would remove our own buttons.
            propertyGridEx.ToolStrip.Items.RemoveAt(0);
            propertyGridEx.ToolStrip.Items.RemoveAt(0);
            propertyGridEx.ToolStrip.Items.RemoveAt(0);
            propertyGridEx.ToolStrip.Items.RemoveAt(0);

            // assign event handlers to buttons
            toolStripButton_ReadAll.Click += ToolStripButton_Click;
            toolStripButton_ReadSelected.Click += ToolStripButton_Click;
            toolStripButton_WriteAll.Click += ToolStripButton_Click;
            toolStripButton_WriteSelected.Click += ToolStripButton_Click;
            toolStripButton_Close.Click += ToolStripButton_Click;
            toolStripMenuItem_German.Click += toolStripMenuItem_German_Click;
            toolStripMenuItem_English.Click += toolStripMenuItem_English_Click;

            // Uses the full culture name, such as "de-DE", so the first texts match the thread's
            // existing language.
            SetLanguage(Thread.CurrentThread.CurrentUICulture.Name);
        }

        private void toolStripMenuItem_English_Click(Object sender, EventArgs e)
        {
            SetLanguage("en");
        }

        private void toolStripMenuItem_German_Click(Object sender, EventArgs e)
        {
            SetLanguage("de");
        }

        /// <summary>
        /// Sets the thread's UI culture to the language (a culture name such as "de"), then
        /// captions and tooltips of the fixed toolbar items from Strings. Class buttons keep the
        /// texts they were created with.
        /// </summary>
        public void SetLanguage(String language)
        {
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(language);
            toolStripButton_ReadAll.Text = Strings.IdRead;
            toolStripButton_ReadSelected.Text = Strings.IdReadSelected;
            toolStripButton_WriteAll.Text = Strings.IdWrite;
            toolStripButton_WriteSelected.Text = Strings.IdWriteSelected;
            toolStripButton_Close.Text = Strings.IdClose;

            toolStripButton_ReadAll.ToolTipText = Strings.IdReadParameters;
            toolStripButton_ReadSelected.ToolTipText = Strings.IdReadSelectedParameters;
            toolStripButton_WriteAll.ToolTipText = Strings.IdWriteAllParameters;
            toolStripButton_WriteSelected.ToolTipText = Strings.IdWriteSelectedParameters;
            toolStripButton_IP.Text = Strings.IdDeviceAddresses;

            toolStripDropDownButton_Language.Text = Strings.IdLanguage;
            toolStripMenuItem_German.Text = Strings.IdGerman;
            toolStripMenuItem_English.Text = Strings.IdEnglish;
            // Any language other than German gets the English flag image.
            toolStripDropDownButton_Language.Image = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName == "de" ? Resources.German2 : Resources.English2;
        }

        /// <summary>
        /// Persists the application settings to the user's settings store.
        /// </summary>
        public void SaveSettings()
        {
            Settings.Default.Save();
        }

        /// <summary>
        /// Order matters: the instance texts must exist before the instance items that refer to
        /// them, and both must be in the container before any class section is built from it.
        /// </summary>
        public void SetEipParameterContainer(EipParameterContainer eipParameterContainer)
        {
            _eipParameterContainer = eipParameterContainer;
            AddInstanceTexts();
            AddInstanceAttributes();
            AddButtonsForEipClasses();
        }

        /// <summary>
        /// Adds one button per class, in container order, tagged with its class id so the click
        /// handler can tell it apart from the fixed buttons.
        /// </summary>
        private void AddButtonsForEipClasses()
        {
            foreach (var eipClass in _eipParameterContainer.Classes)
            {
                AddToolStripButton(
                    eipClass.TextId,
                    _eipParametersHelpers.GetTranslation(
                        eipClass.ButtonTextId,
                        "independent",
                        _eipParameterContainer),
                    _eipParametersHelpers.GetTranslation(
                        eipClass.DescriptionTextId,
                        "independent",
                        _eipParameterContainer),
                    false,
                    eipClass.Class);
            }

            // The address button is hooked only here, so it does nothing until a container has
            // been set.
            toolStripButton_IP.Click += ToolStripButton_Click;
        }

        /// <summary>
        /// Replaces the grid contents with one property per attribute item of the class, grouped
        /// under the attribute's translated name.
        /// </summary>
        private void BuildClassSection(Int32 classId)
        {
            ClearPropertyGridEx();
            var eipClass = _eipParameterContainer.Classes.Find(x => x.Class == classId);

            foreach (var ea in eipClass.EipAttributes)
            {
                foreach (var ai in ea.EipAttributeItems)
                {
                    // The value shown includes pending edits, so a section that is left and
                    // reopened shows the user's unsent values again.
                    var internalValue = GetInternalParameterValue(ai, true);
                    var displayedValue = GetDisplayedParameterValue(ai, internalValue);
                    var pv = new CustomProperty(
                        _eipParametersHelpers.GetTranslation(ai.TextId, "independent", _eipParameterContainer),
                        displayedValue,
                        false,
                        _eipParametersHelpers.GetTranslation(ea.TextId, "independent", _eipParameterContainer),
                        _eipParametersHelpers.GetTranslation(
                            ai.DesciptionTextId,
                            "independent",
                            _eipParameterContainer),
                        true)
                    {
                        Tag = ai
                    };
                    // DefaultValue uses the same lookup with pending edits ignored, so it holds
                    // what the device, or else the item definition, last gave.
                    var savedInternalValue = GetInternalParameterValue(ai, false);
                    var savedDisplayedValue = GetDisplayedParameterValue(ai, savedInternalValue);
                    pv.DefaultValue = savedDisplayedValue;
                    propertyGridEx.Item.Add(pv);

                    // Records the value only the first time the item appears;
                    // UpdateChangedParameterValues compares against it later.
                    AddSavedParameterValues(ai.Id, ai.Instance, internalValue, ref _defaultParameterValues);

                    if (ai.EnumId != null)
                    {
                        var strs =
                            _eipParametersHelpers.GetEnumTextsArray(
                                ai.EnumId,
                                "independent",
                                _eipParameterContainer);
                        // The property just added is pv, so the enum texts become its drop-down
                        // choices.
                        propertyGridEx.Item[propertyGridEx.Item.Count - 1]
                            .Choices = new CustomChoices(strs.ToArray(), false);
                    }

                    log.Debug($"Created CustomProperty with internalValue = \"{internalValue}\", " +
                              $"displayedValue = \"{displayedValue}\" and defaultValue = \"{savedDisplayedValue}\"");
                }
            }

            propertyGridEx.Update();
            propertyGridEx.Refresh();
        }

        /// <summary>
        /// Gives the internal (not display) value of an item. Example: with a pending edit "3" and
        /// a device value "2", the result is "3". Without the edit it is "2", and with neither it
        /// is the item's DefaultValue.
        /// </summary>
        private String GetInternalParameterValue(EipAttributeItem currentEipAttributeItem,
            Boolean considerChangedParameters)
        {
            String internalValue = null;
            if (considerChangedParameters)
            {
                var eipParameter =
                    _changedParameterValues.Find(
                        x => x.ParameterId == currentEipAttributeItem.Id
                             & x.Instance == currentEipAttributeItem.Instance)
                    ;
                if (eipParameter != null)
                {
                    internalValue = eipParameter.Value;
                }
            }

            if (internalValue == null)
            {
                var eipParameter =
                    _currentParameterValues.Find(
                        x => x.ParameterId == currentEipAttributeItem.Id
                             & x.Instance == currentEipAttributeItem.Instance)
                    ;
                if (eipParameter != null)
                {
                    internalValue = eipParameter.Value;
                }
            }

            return internalValue ?? currentEipAttributeItem.DefaultValue;
        }

        /// <summary>
        /// Non-enum values are shown as they are; enum values are swapped for the text of the
        /// matching enum entry.
        /// </summary>
        private String GetDisplayedParameterValue(EipAttributeItem ai, String internalValue)
        {
            var displayedValue = internalValue;
            if (ai.Type == TypeEnum.enumType)
            {
                displayedValue = _eipParametersHelpers.GetTextForEnumValue(
                    ai.EnumId,
                    internalValue,
                    "independent",
                    _eipParameterContainer);
            }

            return displayedValue;
        }

        /// <summary>
        /// Registers the texts that the synthetic instance items in AddInstanceAttributes refer to
        /// by id.
        /// </summary>
        private void AddInstanceTexts()
        {
            _eipParameterContainer.Texts.Add(
                new EipText("InstanceAttributeItem", "independent", Strings.IdInstanceAttributeItem));
            _eipParameterContainer.Texts.Add(
                new EipText("InstanceDescription", "independent", Strings.IdInstanceDescription));
            _eipParameterContainer.Texts.Add(new EipText("InstanceAttribute", "independent", Strings.IdInstanceAttribute));
        }

        /// <summary>
        /// Any class with at least one item whose Instance is below zero gets an extra attribute 0
        /// holding an integer item that starts at "1". The loops stop at the first such item found.
        /// Classes where every item has a fixed instance are left alone.
        /// </summary>
        private void AddInstanceAttributes()
        {
            foreach (var eipClass in _eipParameterContainer.Classes)
            {
                var allInstancesFixed = true;
                foreach (var ea in eipClass.EipAttributes)
                {
                    foreach (var ai in ea.EipAttributeItems)
                    {
                        if (ai.Instance < 0)
                        {
                            allInstancesFixed = false;
                            break;
                        }
                    }

                    if (!allInstancesFixed)
                    {
                        break;
                    }
                }

                if (!allInstancesFixed)
                {
                    var ai = new EipAttributeItem
                    {
                        DesciptionTextId = "InstanceDescription",
                        TextId = "InstanceAttributeItem",
                        DefaultValue = "1",
                        Id = _instanceParameterPrefix + eipClass.Class,
                        Type = TypeEnum.integerType
                    };
                    var ea = new EipAttribute {Attribute = 0, Buffer = "00", TextId = "InstanceAttribute"};
                    ea.EipAttributeItems.Add(ai);
                    eipClass.EipAttributes.Add(ea);
                }
            }
        }

        /// <summary>
        /// Builds a text-only toolbar button and inserts it just before the last two items, the
        /// closing separator and the Close button. Each new class button therefore lands after the
        /// earlier ones.
        /// </summary>
        private void AddToolStripButton(String toolStripButtonId, String toolStripButtonText, String toolTippText,
            Boolean isChecked, Object tag)
        {
            // prepare toolstrip button
            var tsb = new ToolStripButton(toolStripButtonText)
            {
                Name = toolStripButtonId,
                DisplayStyle = ToolStripItemDisplayStyle.Text,
                ToolTipText = toolTippText,
                Checked = isChecked
            };
            tsb.Click += ToolStripButton_Click;
            tsb.Tag = tag;

            // add pictures to specific class properties
            if (toolStripButtonId == "EthernetIpClass")
            {
                tsb.Image = Resources.Class_0xF5;
                tsb.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
                tsb.ImageScaling = ToolStripItemImageScaling.None;
                tsb.TextImageRelation = TextImageRelation.ImageAboveText;
            }

            if (toolStripButtonId == "InterfaceModeClass")
            {
                tsb.Image = Resources.Class_0xF6;
                tsb.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
                tsb.ImageScaling = ToolStripItemImageScaling.None;
                tsb.TextImageRelation = TextImageRelation.ImageAboveText;
            }

            propertyGridEx.ToolStrip.Items.Insert(propertyGridEx.ToolStrip.Items.Count - 2, tsb);
        }

        /// <summary>
        /// If setting the sort order throws, the error is logged as a warning and the cleared grid
        /// is still used.
        /// </summary>
        private void ClearPropertyGridEx()
        {
            //
            // remove all displayed properties
            //
            propertyGridEx.ShowCustomProperties = true;
            propertyGridEx.Item.Clear();
            try
            {
                propertyGridEx.PropertySort = PropertySort.Categorized;
            }
            catch (Exception e)
            {
                log.Warn(e.ToString());
            }
        }

        /// <summary>
        /// Every press unchecks all plain buttons and checks the pressed one. Class buttons carry
        /// their class id as a tag, the address button carries "-1", and the read, write and Close
        /// buttons have no tag. Example: pressing the button for class 5 while class 3 is shown
        /// first saves class 3's grid edits as pending values, then builds class 5. Reads and
        /// writes are ignored while the address section is shown.
        /// </summary>
        private void ToolStripButton_Click(Object sender, EventArgs e)
        {
            var pressedButton = (ToolStripButton) sender;

            DeCheckAllToolStripButtons();
            pressedButton.Checked = true;

            var pressedClass = -1;
            if (pressedButton.Tag != null)
            {
                // The address button's tag "-1" converts to -1, so it never counts as a class and
                // falls through to its own branch.
                pressedClass = Convert.ToInt16(pressedButton.Tag);
                if (_displayedClass != pressedClass)
                {
                    // Edits are saved only when a real class is on screen; grid items in the
                    // address section have no attribute item to save.
                    if (_displayedClass > 0)
                    {
                        UpdateChangedParameterValues();
                    }
                }
            }

            if (pressedClass > 0)
            {
                _displayedClass = pressedClass;
                _ipSectionSelected = false;
                BuildClassSection(_displayedClass);
            }
            else if (pressedButton.Equals(toolStripButton_IP))
            {
                _ipSectionSelected = true;
                _displayedClass = -1;
                BuildIpSection();
            }
            else if (pressedButton.Equals(toolStripButton_WriteAll) && !_ipSectionSelected)
            {
                WriteParameters(false);
            }
            else if (pressedButton.Equals(toolStripButton_WriteSelected) && !_ipSectionSelected)
            {
                WriteParameters(true);
            }
            else if (pressedButton.Equals(toolStripButton_ReadAll) && !_ipSectionSelected)
            {
                ReadParameters(false);
            }
            else if (pressedButton.Equals(toolStripButton_ReadSelected) && !_ipSectionSelected)
            {
                ReadParameters(true);
            }
            else if (pressedButton.Equals(toolStripButton_Close))
            {
                CloseButtonPressedEvent?.Invoke();
            }

            // Runs after every press, so the enabled state of read and write always follows the
            // section now shown.
            UpdateButtons();
        }

        private void UpdateButtons()
        {
            toolStripButton_ReadAll.Enabled = !_ipSectionSelected;
            toolStripButton_ReadSelected.Enabled = !_ipSectionSelected;
            toolStripButton_WriteAll.Enabled = !_ipSectionSelected && !ReadonlyMode;
            toolStripButton_WriteSelected.Enabled = !_ipSectionSelected && !ReadonlyMode;
        }

        /// <summary>
        /// Saves grid edits first so the request holds current values. Writing everything sends
        /// copies of all pending edits, and values that were never changed are not sent. Writing
        /// the selection sends that item's pending edit, or else its device value, or an empty list
        /// if neither exists.
        /// </summary>
        private void WriteParameters(Boolean writeOnlySelectedParameters)
        {
            UpdateChangedParameterValues();
            var eipParameters = new List<EipParameter>();

            if (writeOnlySelectedParameters)
            {
                if (propertyGridEx.SelectedGridItem != null)
                {
                    EipAttributeItem selectedEipAttributeItem = null;
                    foreach (CustomProperty customProperty in propertyGridEx.Item)
                    {
                        // Matches on the displayed label, so if two properties share a translated
                        // name, the last one wins.
                        if (customProperty.Name == propertyGridEx.SelectedGridItem.Label)
                        {
                            selectedEipAttributeItem = (EipAttributeItem) customProperty.Tag;
                        }
                    }

                    if (selectedEipAttributeItem != null)
                    {
                        var eipParameter =
                            _changedParameterValues.Find(
                                x => x.ParameterId == selectedEipAttributeItem.Id
                                     & x.Instance == selectedEipAttributeItem.Instance)
                            ;

                        if (eipParameter != null)
                        {
                            eipParameters.Add(eipParameter);
                        }
                        else
                        {
                            eipParameter =
                                _currentParameterValues.Find(
                                    x => x.ParameterId == selectedEipAttributeItem.Id
                                         & x.Instance == selectedEipAttributeItem.Instance)
                                ;
                            if (eipParameter != null)
                            {
                                eipParameters.Add(eipParameter);
                            }
                        }
                    }
                }
                else
                {
                    eipParameters = new List<EipParameter>();
                }
            }
            else
            {
                foreach (var cp in _changedParameterValues)
                {
                    eipParameters.Add(new EipParameter
                    {
                        ParameterId = cp.ParameterId,
                        Instance = cp.Instance,
                        Value = cp.Value
                    });
                }
            }

            // The address list is passed by reference and may be null if no addresses were ever
            // set.
            WriteEvent?.Invoke(this, new WriteEventArgs(_ipAddresses, eipParameters));
        }

        /// <summary>
        /// Turns each grid value back into an internal value and compares it. If it equals the
        /// device value, the pending edit is dropped. If there is no device value and it equals the
        /// first shown value, it is also dropped. Otherwise it replaces the pending edit. Example:
        /// an enum shown as "On" maps to "1". If the device reported "1", nothing stays pending.
        /// </summary>
        private void UpdateChangedParameterValues()
        {
            foreach (CustomProperty cp in propertyGridEx.Item)
            {
                var currentEipAttributeItem = (EipAttributeItem) cp.Tag;
                // Address-section properties have no tag and are skipped.
                if (currentEipAttributeItem != null)
                {
                    var currentValue = Convert.ToString(cp.Value);
                    var keyAndInternalValue = GetKeyAndInternalValue(currentEipAttributeItem, currentValue);

                    if (_currentParameterValues.Find(
                            x => x.ParameterId == keyAndInternalValue.Key
                                 & x.Instance == currentEipAttributeItem.Instance
                                 & x.Value == keyAndInternalValue.Value) != null)
                    {
                        _changedParameterValues.RemoveAll(
                            x => x.ParameterId == keyAndInternalValue.Key
                                 & x.Instance == currentEipAttributeItem.Instance
                        );
                    }
                    else if (_currentParameterValues.Find(
                                 x => x.ParameterId == keyAndInternalValue.Key
                                      & x.Instance == currentEipAttributeItem.Instance) == null &&
                             _defaultParameterValues.Find(
                                 x => x.ParameterId == keyAndInternalValue.Key
                                      & x.Instance == currentEipAttributeItem.Instance
                                      & x.Value == keyAndInternalValue.Value) != null)
                    {
                        _changedParameterValues.RemoveAll(
                            x => x.ParameterId == keyAndInternalValue.Key
                                 & x.Instance == currentEipAttributeItem.Instance
                        );
                    }
                    else
                    {
                        AddOrUpdateParameterValues(keyAndInternalValue.Key, currentEipAttributeItem.Instance, keyAndInternalValue.Value,
                            ref _changedParameterValues);
                    }
                }
            }
        }

        /// <summary>
        /// Looks up the text id of the displayed text, then the enum entry with that text id, and
        /// returns that entry's value. When no enum entry matches, the displayed text itself is
        /// returned as the value.
        /// </summary>
        private KeyValuePair<String, String> GetKeyAndInternalValue(EipAttributeItem currentEipAttributeItem,
            String currentValue)
        {
            var key = currentEipAttributeItem.Id;
            var currentTextId = _eipParametersHelpers.FindTextIdForText(currentValue, _eipParameterContainer);

            if (!String.IsNullOrEmpty(currentEipAttributeItem.EnumId))
            {
                var eipEnumItem =
                    _eipParameterContainer.Enums.Find(x => x.EnumId == currentEipAttributeItem.EnumId)
                        ?.EnumItems.Find(x => x.TextId == currentTextId);
                if (eipEnumItem != null)
                {
                    currentValue = eipEnumItem.Value;
                }
            }

            return new KeyValuePair<String, String>(key, currentValue);
        }

        /// <summary>
        /// Edits are saved before the request so that the rebuild after the answer arrives does not
        /// lose them. Requests carry only ParameterId, with Instance and Value left unset. Reading
        /// the selection sends nothing when no property is selected or the selection has no
        /// matching label.
        /// </summary>
        private void ReadParameters(Boolean readOnlySelectedParameters)
        {
            var eipParameters = new List<EipParameter>();
            UpdateChangedParameterValues();

            if (readOnlySelectedParameters)
            {
                // Parameter-ID in EipParameters vom ausgewählten Parameter entnehmen
                EipAttributeItem selectedEipAttributeItem = null;
                foreach (CustomProperty customProperty in propertyGridEx.Item)
                {
                    if (customProperty.Name == propertyGridEx.SelectedGridItem?.Label)
                    {
                        selectedEipAttributeItem = (EipAttributeItem) customProperty.Tag;
                    }
                }

                if (selectedEipAttributeItem != null)
                {
                    eipParameters.Add(new EipParameter {ParameterId = selectedEipAttributeItem.Id});
                }
            }
            else
            {
                // IDs aller Parameter in EipParameter speichern
                foreach (CustomProperty customProperty in propertyGridEx.Item)
                {
                    var currentEipAttributeItem = (EipAttributeItem) customProperty.Tag;
                    if (currentEipAttributeItem != null)
                    {
                        eipParameters.Add(new EipParameter {ParameterId = currentEipAttributeItem.Id});
                    }
                }
            }

            ReadEvent?.Invoke(this, new ReadEventArgs(_ipAddresses, eipParameters));
        }

        /// <summary>
        /// Only items whose type is exactly ToolStripButton are unchecked.
        /// </summary>
        private void DeCheckAllToolStripButtons()
        {
            foreach (ToolStripItem item in propertyGridEx.ToolStrip.Items)
            {
                if (item.GetType() == typeof(ToolStripButton))
                {
                    ((ToolStripButton) item).Checked = false;
                }
            }
        }

        /// <summary>
        /// Only edits in the address section need handling here; class edits are collected later by
        /// UpdateChangedParameterValues.
        /// </summary>
        private void propertyGridEx_PropertyValueChanged(Object s, PropertyValueChangedEventArgs e)
        {
            if (_ipSectionSelected)
            {
                // Every edit re-reads all fields, which drops any text that does not parse as an
                // address. The rebuild then adds a fresh empty field at the end.
                RebuildIpAddressList();
                BuildIpSection();
            }
        }

        /// <summary>
        /// Keeps at most one entry per ParameterId plus Instance: any old entry is removed before
        /// the new value is added.
        /// </summary>
        private void AddOrUpdateParameterValues(String parameterId, Int32 instance, String newValue,
            ref List<EipParameter> eipParameters)
        {
            // remove old values
            eipParameters.RemoveAll(x => x.ParameterId == parameterId & x.Instance == instance);

            // add new values
            eipParameters.Add(new EipParameter {Instance = instance, ParameterId = parameterId, Value = newValue});
        }

        /// <summary>
        /// Unlike AddOrUpdateParameterValues, this keeps the first value stored for a pair and
        /// ignores later ones.
        /// </summary>
        private void AddSavedParameterValues(String parameterId, Int32 instance, String newValue,
            ref List<EipParameter> eipParameters)
        {
            if (eipParameters.Find(x => x.ParameterId == parameterId & x.Instance == instance) != null)
            {
                return;
            }

            // add new values
            eipParameters.Add(new EipParameter {Instance = instance, ParameterId = parameterId, Value = newValue});
        }

        /// <summary>
        /// Takes values the host got from the device. Each one replaces the stored device value and
        /// cancels any pending edit for the same pair, so device data wins over unsent edits.
        /// </summary>
        public void UpdateParameters(List<EipParameter> parameterValues)
        {
            foreach (EipParameter parameterValue in parameterValues)
            {
                AddOrUpdateParameterValues(parameterValue.ParameterId, parameterValue.Instance,
                    parameterValue.Value, ref _currentParameterValues);
                _changedParameterValues.RemoveAll(
                    x => x.ParameterId == parameterValue.ParameterId
                         & x.Instance == parameterValue.Instance
                );
                SetDefaultValueOfCustomProperty(parameterValue.ParameterId, parameterValue.Value);
            }

            // With no class shown (or the addresses shown) the values wait for the class button.
            if (_displayedClass > 0)
                BuildClassSection(_displayedClass);
        }

        /// <summary>
        /// Matches on Id alone, so every property with that id gets the new DefaultValue whatever
        /// its instance. A null result, such as an enum value with no text, leaves the old
        /// DefaultValue in place.
        /// </summary>
        private void SetDefaultValueOfCustomProperty(String parameterId, String parameterValue)
        {
            foreach (CustomProperty cp in propertyGridEx.Item)
            {
                var currentEipAttributeItem = (EipAttributeItem) cp.Tag;
                if (currentEipAttributeItem?.Id == parameterId)
                {
                    var convertedParameterValue = currentEipAttributeItem.Type == TypeEnum.enumType
                        ? GetDisplayedParameterValue(currentEipAttributeItem, parameterValue)
                        : parameterValue;

                    if (convertedParameterValue != null)
                    {
                        cp.DefaultValue = convertedParameterValue;
                    }
                }
            }
        }

        /// <summary>
        /// Shows the message in black.
        /// </summary>
        public void ShowMessageInStatusStrip(String messageText)
        {
            ShowMessageInStatusStrip(messageText, Color.Black);
        }

        public void ShowMessageInStatusStrip(String messageText, Color color)
        {
            toolStripStatusLabel.ForeColor = color;
            toolStripStatusLabel.Text = messageText;
        }

        /// <summary>
        /// Stores the list by reference and switches the grid to the address section.
        /// </summary>
        public void SetIpAddresses(List<IPAddress> ipAddresses)
        {
            _ipAddresses = ipAddresses;
            BuildIpSection();
            UpdateButtons();
        }

        /// <summary>
        /// Clicking an address field adds another empty field; the clicked property's value is
        /// returned as it is.
        /// </summary>
        private Object IpAddressProperty_Click(Object sender, EventArgs e)
        {
            AddIpAddressField();
            return ((CustomProperty) ((CustomProperty.CustomPropertyDescriptor) sender).CustomProperty).Value;
        }

        /// <summary>
        /// Without an argument this adds an empty field for typing a new address.
        /// </summary>
        private void AddIpAddressField(IPAddress ipAddress = null)
        {
            var v = ipAddress?.ToString() ?? "";
            var cp = new CustomProperty(Strings.IdIpAddress, v, false, Strings.IdIpAddresses,
                Strings.IdCommunicationAddresses, true);
            propertyGridEx.Item.Add(cp);
            cp.OnClick += IpAddressProperty_Click;
            propertyGridEx.Refresh();
        }

        /// <summary>
        /// Shows one field per known address and lists them in the status strip, then always adds
        /// one empty field. Setting the flag here is what makes SetIpAddresses switch the view.
        /// </summary>
        private void BuildIpSection()
        {
            ClearPropertyGridEx();
            if (_ipAddresses?.Count > 0)
            {
                foreach (var ipAddress in _ipAddresses)
                {
                    AddIpAddressField(ipAddress);
                }
                ShowMessageInStatusStrip(Strings.IdSelectedIps + " " + String.Join(", ", _ipAddresses));
            }
            AddIpAddressField();
            propertyGridEx.Refresh();
            _ipSectionSelected = true;
        }

        /// <summary>
        /// Refills the existing list object in place, so the list given to SetIpAddresses and any
        /// event arguments holding it change too.
        /// </summary>
        private void RebuildIpAddressList()
        {
            if (_ipAddresses == null)
            {
                _ipAddresses = new List<IPAddress>();
            }

            _ipAddresses.Clear();
            // IP-Adressen aus properties neu ermitteln
            foreach (CustomProperty customProperty in propertyGridEx.Item)
            {
                // Empty or invalid field texts fail to parse and are left out.
                if (IPAddress.TryParse(Convert.ToString(customProperty.Value), out var ip))
                {
                    _ipAddresses.Add(ip);
                }
            }
        }
    }
}
