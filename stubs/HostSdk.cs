// Stand-in for the host IDE's SDK, which can't be had here: only what the template, the
// pattern's classes and the example call, so that they build and run outside the IDE.
namespace Artech.TemplateEngine
{
	using System.IO;
	using Artech.Common.Util;

	public class Template
	{
		public virtual void Write(TextWriter writer, string text)
		{
			writer.Write(text);
		}
	}

	public interface ITemplateInterface
	{
		PropertyTable PropertiesObject { get; set; }
		void RenderCode(TextWriter writer);
	}

	public interface IMainTemplateInterface
	{
		bool IsMainTemplate { get; }
	}

	public interface ITemplateInfoInterface
	{
		string DirectoryName { get; set; }
		string LanguageString { get; set; }
		string Description { get; set; }
		string TargetLanguage { get; set; }
	}
}

namespace Artech.Common.Util
{
	using System;
	using System.Collections.Generic;

	public class PropertySpec
	{
		public PropertySpec(string name, Type type, string category, string description)
		{
		}
	}

	public class PropertyTable
	{
		private Dictionary<string, object> m_Values = new Dictionary<string, object>();

		public List<PropertySpec> Properties { get; } = new List<PropertySpec>();

		public object this[string name]
		{
			get { return m_Values.TryGetValue(name, out object value) ? value : null; }
			set { m_Values[name] = value; }
		}
	}
}

namespace Artech.Architecture.Common.Objects
{
	using System.Collections.Generic;
	using System.Xml;

	public class KBModel
	{
		public List<KBObject> Objects { get; } = new List<KBObject>();
		public Dictionary<string, XmlDocument> PatternSettings { get; } = new Dictionary<string, XmlDocument>();
	}

	public class KBObject
	{
		public string Name { get; set; }
		public KBModel Model { get; set; }
	}

	public class KBObjectPart
	{
		private string m_Xml;

		public KBObjectPart(string xml)
		{
			m_Xml = xml;
		}

		public XmlDocument ToXmlDocument()
		{
			XmlDocument document = new XmlDocument();
			document.LoadXml(m_Xml);
			return document;
		}
	}
}

namespace Artech.Genexus.Common.Objects
{
	public class Domain : Artech.Architecture.Common.Objects.KBObject
	{
	}
}

namespace Artech.Packages.Patterns.Objects
{
	public class PatternInstance : Artech.Architecture.Common.Objects.KBObject
	{
		public Artech.Architecture.Common.Objects.KBObjectPart PatternPart { get; set; }
	}

	public class PatternInstanceElement
	{
		public string InternalPath { get; set; }
	}
}

namespace Artech.Helper { }
namespace Artech.Architecture.Common.Services { }
namespace Artech.Architecture.Common.Collections { }
namespace Artech.Common.Helpers { }
namespace Artech.Common.Helpers.Structure { }
namespace Artech.Genexus.Common.Collections { }
namespace Artech.Common.Framework { }
namespace Artech.Udm.Framework { }
namespace Artech.Packages.Patterns.Services { }
namespace Artech.Packages.Patterns { }
namespace Artech.Packages.Patterns.Objects2 { }
