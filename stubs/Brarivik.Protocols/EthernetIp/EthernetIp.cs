// Stand-in for the maker's EtherNet/IP library Brarivik.Protocols.EthernetIp: the parameter model of
// the CIP objects that the port configuration grid shows, its text helpers, and the communication,
// which answers from the simulated device with that IP if it answers EIP.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Brarivik.DeviceStandIn;

namespace Brarivik.Protocols.EthernetIp
{
    public enum TypeEnum
    {
        integerType,
        enumType
    }

    /// <summary>One parameter value: the item Id, the CIP instance and the internal value.</summary>
    public class EipParameter
    {
        public string ParameterId { get; set; }
        public int Instance { get; set; }
        public string Value { get; set; }
    }

    public class EipParameterContainer
    {
        public List<EipClass> Classes { get; set; } = new List<EipClass>();
        public List<EipText> Texts { get; set; } = new List<EipText>();
        public List<EipEnum> Enums { get; set; } = new List<EipEnum>();
    }

    /// <summary>A CIP class (for example 0xF5 TCP/IP interface, 0xF6 Ethernet link).</summary>
    public class EipClass
    {
        public int Class { get; set; }
        public string TextId { get; set; }
        public string ButtonTextId { get; set; }
        public string DescriptionTextId { get; set; }
        public List<EipAttribute> EipAttributes { get; set; } = new List<EipAttribute>();
    }

    public class EipAttribute
    {
        public int Attribute { get; set; }
        /// <summary>The attribute's raw data, in hex.</summary>
        public string Buffer { get; set; }
        public string TextId { get; set; }
        public List<EipAttributeItem> EipAttributeItems { get; set; } = new List<EipAttributeItem>();
    }

    /// <summary>One value within an attribute; a negative Instance stands for the chosen instance.</summary>
    public class EipAttributeItem
    {
        public string Id { get; set; }
        public int Instance { get; set; }
        public string TextId { get; set; }
        public string DesciptionTextId { get; set; }
        public string DefaultValue { get; set; }
        public TypeEnum Type { get; set; }
        public string EnumId { get; set; }
    }

    public class EipText
    {
        public EipText(string textId, string language, string text)
        {
            TextId = textId;
            Language = language;
            Text = text;
        }

        public string TextId { get; set; }
        public string Language { get; set; }
        public string Text { get; set; }
    }

    public class EipEnum
    {
        public string EnumId { get; set; }
        public List<EipEnumItem> EnumItems { get; set; } = new List<EipEnumItem>();
    }

    public class EipEnumItem
    {
        public string TextId { get; set; }
        public string Value { get; set; }
    }

    public class EipParameterHelpers
    {
        public static EipParameterHelpers HelpersInstance { get; } = new EipParameterHelpers();

        /// <summary>The text in this language, else in any language, else the id itself.</summary>
        public string GetTranslation(string textId, string language, EipParameterContainer container)
        {
            EipText text = container.Texts.FirstOrDefault(t => t.TextId == textId && t.Language == language)
                           ?? container.Texts.FirstOrDefault(t => t.TextId == textId);
            return text?.Text ?? textId;
        }

        /// <summary>The texts of the enum's items, in their order; empty for an unknown enum.</summary>
        public List<string> GetEnumTextsArray(string enumId, string language, EipParameterContainer container) =>
            container.Enums.Find(e => e.EnumId == enumId)?.EnumItems.Select(i => GetTranslation(i.TextId, language, container)).ToList()
            ?? new List<string>();

        /// <summary>The text of the enum item with this value; null when no item has it.</summary>
        public string GetTextForEnumValue(string enumId, string value, string language, EipParameterContainer container)
        {
            EipEnumItem item = container.Enums.Find(e => e.EnumId == enumId)?.EnumItems.Find(i => i.Value == value);
            return item == null ? null : GetTranslation(item.TextId, language, container);
        }

        /// <summary>The id of the first text that reads so; null if none does.</summary>
        public string FindTextIdForText(string text, EipParameterContainer container) =>
            container.Texts.FirstOrDefault(t => t.Text == text)?.TextId;
    }

    public class EipCommunication
    {
        /// <summary>True when the device with this IP answers EtherNet/IP.</summary>
        public bool SupportsEthernetIpConfiguration(IPAddress ipAddress) => Reach.Device(null, ipAddress, "EIP") != null;

        /// <summary>Fills the Value of each parameter that the device holds; false when it does not answer.</summary>
        public bool TryReadParameters(IPAddress ipAddress, List<EipParameter> parameters)
        {
            SimulatedDevice device = Reach.Device(null, ipAddress, "EIP");
            if (device == null)
                return false;
            foreach (EipParameter parameter in parameters)
                if (device.EipParameters.TryGetValue(Key(parameter), out string value))
                    parameter.Value = value;
            return true;
        }

        /// <summary>The device stores the values; false when it does not answer.</summary>
        public bool TryWriteParameters(IPAddress ipAddress, List<EipParameter> parameters)
        {
            SimulatedDevice device = Reach.Device(null, ipAddress, "EIP");
            return device != null && SimulatedNetwork.Change(device.MacAddress,
                "took EtherNet/IP parameters " + string.Join(", ", parameters.Select(p => p.ParameterId + "[" + p.Instance + "]=" + p.Value)),
                d => parameters.ForEach(p => d.EipParameters[Key(p)] = p.Value));
        }

        private static string Key(EipParameter parameter) => (parameter.ParameterId + "/" + parameter.Instance).ToLowerInvariant();
    }
}
