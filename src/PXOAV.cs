/*
 * Parses a pattern instance's XML once and hands out wrapper objects that read attributes and
 * child nodes from that shared document on demand. Callers reach elements either through
 * Definition or through GetElement, which builds any wrapper type from an XPath.
 * AttributeDescriptionElement goes back to the KB model to resolve its domain by name.
 * PXOAVSettings wraps the settings document stored in the model under PatternName. GlobalOAVConfig
 * keeps one settings document in a static field, so FromXml must run before Config is used, and
 * each later call replaces it for every reader.
 */
namespace PuntoExe.Patterns.PXOAV
{
	using System;
	using System.Xml;
	using Artech.Architecture.Common.Objects;
	using Artech.Genexus.Common.Objects;
	using Artech.Packages.Patterns.Objects;

	/// <summary>
	/// An OAV pattern instance, read from the XML of its pattern part.
	/// </summary>
	public class PXOAVInstance
	{
		private PatternInstance m_Instance;
		private XmlDocument m_Document;

		private PXOAVInstance(PatternInstance instance)
		{
			m_Instance = instance;
			// The parse happens here and only here; every wrapper handed out later reads this same
			// tree rather than a fresh copy.
			m_Document = instance.PatternPart.ToXmlDocument();
		}

		public static PXOAVInstance Load(PatternInstance instance)
		{
			return new PXOAVInstance(instance);
		}

		public KBModel Model
		{
			get { return m_Instance.Model; }
		}

		public DefinitionElement Definition
		{
			// A new wrapper is built on each read; if there is no /instance/definition node, the
			// wrapper gets a null node.
			get { return new DefinitionElement(this, m_Document.SelectSingleNode("/instance/definition")); }
		}

		/// <summary>
		/// Builds the element found at the element's InternalPath, an XPath into the instance XML.
		/// </summary>
		public T GetElement<T>(PatternInstanceElement element)
		{
			// Activator looks for a public constructor of T taking (PXOAVInstance, XmlNode), and
			// throws MissingMethodException where T has none. XPath positions are 1-based, so
			// "/instance/definition/attribute[1]" selects the first attribute.
			return (T)Activator.CreateInstance(typeof(T), this, m_Document.SelectSingleNode(element.InternalPath));
		}
	}

	public class PXOAVElement
	{
		protected PXOAVInstance m_Instance;
		protected XmlElement m_Node;

		public PXOAVElement(PXOAVInstance instance, XmlNode node)
		{
			m_Instance = instance;
			// The cast accepts null or an element node; a path that selects an attribute or text
			// node throws InvalidCastException here.
			m_Node = (XmlElement)node;
		}
	}

	public class DefinitionElement : PXOAVElement
	{
		public DefinitionElement(PXOAVInstance instance, XmlNode node) : base(instance, node)
		{
		}

		public string AttributesPrefix
		{
			// GetAttribute returns an empty string rather than null when the attribute is absent.
			get { return m_Node.GetAttribute("attributesPrefix"); }
		}
	}

	public class AttributeElement : PXOAVElement
	{
		public AttributeElement(PXOAVInstance instance, XmlNode node) : base(instance, node)
		{
		}

		public AttributeDescriptionElement Description
		{
			// The XPath is relative, so this picks the first description child of this attribute
			// node only.
			get { return new AttributeDescriptionElement(m_Instance, m_Node.SelectSingleNode("description")); }
		}
	}

	public class AttributeDescriptionElement : PXOAVElement
	{
		public AttributeDescriptionElement(PXOAVInstance instance, XmlNode node) : base(instance, node)
		{
		}

		public string Name
		{
			get { return m_Node.GetAttribute("name"); }
		}

		public string Description
		{
			get { return m_Node.GetAttribute("description"); }
		}

		/// <summary>
		/// The KB's domain of the name given in the description; null where there is none.
		/// </summary>
		public Domain DomainBasedOn
		{
			get
			{
				string name = m_Node.GetAttribute("domain");
				// The scan is linear over all KB objects, skips anything that is not a Domain, and
				// returns the first exact, case-sensitive name match. For example, domain="Money"
				// finds the Domain named Money, while "Text" finds nothing in a KB that holds only
				// Money.
				foreach (KBObject obj in m_Instance.Model.Objects)
				{
					Domain dom = obj as Domain;
					if (dom != null && dom.Name == name)
						return dom;
				}
				return null;
			}
		}
	}

	/// <summary>
	/// The pattern's settings in one KB.
	/// </summary>
	public class PXOAVSettings
	{
		public const string PatternName = "PXOAV";
		private XmlDocument m_Document;

		private PXOAVSettings(XmlDocument document)
		{
			m_Document = document;
		}

		public static PXOAVSettings Get(KBModel model)
		{
			// The dictionary indexer throws KeyNotFoundException when no settings were stored
			// under PatternName.
			return new PXOAVSettings(model.PatternSettings[PatternName]);
		}

		public XmlDocument ToXmlDocument()
		{
			return m_Document;
		}
	}
}

namespace PuntoExe.Patterns.PXOAV.Helpers
{
	using System.Xml;

	public class GlobalOAVConfig
	{
		/// <summary>
		/// Null until FromXml runs, so calling Suffix before then throws.
		/// </summary>
		public static GlobalOAVConfig Config;
		private XmlDocument m_Document;

		public static void FromXml(PXOAVSettings settings)
		{
			Config = new GlobalOAVConfig();
			Config.m_Document = settings.ToXmlDocument();
		}

		/// <summary>
		/// The prefix followed by the suffix configured under the name, or the prefix alone.
		/// </summary>
		public string Suffix(string name, string prefix)
		{
			// The first suffix element with a matching name wins. For example, prefix "Inv" with
			// name "DefinitionAttributes" and value "Def" gives "InvDef".
			foreach (XmlElement suffix in m_Document.SelectNodes("/settings/suffix"))
			{
				if (suffix.GetAttribute("name") == name)
					return prefix + suffix.GetAttribute("value");
			}
			return prefix;
		}
	}

	public class DktOAVParameters
	{
		private PXOAVInstance m_Instance;
		private XmlNode m_Node;

		public DktOAVParameters(PXOAVInstance instance, XmlNode node)
		{
			m_Instance = instance;
			m_Node = node;
		}
	}
}

namespace PuntoExe.Patterns.PXOAV.Wizards { }
namespace PuntoExe.Patterns.PXOAV.CsxAttributes { }
