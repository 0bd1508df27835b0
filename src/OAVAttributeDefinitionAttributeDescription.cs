/*
 * Turns one attribute element of a pattern instance into an XML "Object" definition of type
 * Attribute, written to a TextWriter. A caller gets the template from TemplatesClassesFactory by
 * name, sets Instance and Element (stored in a shared PropertyTable), then calls RenderCode.
 * RenderCode loads the pattern instance and its settings, configures the global OAV configuration,
 * and builds the attribute name from a configured suffix plus the element's description name.
 * Directory, language, description and target language are kept in static fields, so every
 * instance reads and writes the same values.
 */
namespace Artech.TemplateEngine
{
	using System;
	using System.IO;
	using System.Xml;
	using Artech.Helper;
	using Artech.Architecture.Common.Services;
	using Artech.Architecture.Common.Collections;
	using Artech.Common.Util;
	using System.ComponentModel;
	using Artech.Common.Helpers;
	using Artech.Common.Helpers.Structure;
	using Artech.Architecture.Common.Objects;
	using Artech.Genexus.Common.Collections;
	using Artech.Genexus.Common.Objects;
	using Artech.Packages.Patterns.Objects;
	using PuntoExe.Patterns.PXOAV;
	using PuntoExe.Patterns.PXTools;
	using PuntoExe.Patterns.PXTools.Helper;
	using PuntoExe.Patterns.PXOAV.Helpers;
	using PuntoExe.Patterns.PXOAV.Wizards;
	using System.Security.Cryptography;
	using Artech.Common.Framework;
	using Artech.Udm.Framework;
	using Artech.Packages.Patterns.Services;
	using Artech.Packages.Patterns;
	using PuntoExe.Patterns.PXOAV.CsxAttributes;
	using Artech.Packages.Patterns.Objects2;

	[ Serializable() ]
	public class OAVAttributeDefinitionAttributeDescription : Template, ITemplateInterface, ITemplateInfoInterface, IMainTemplateInterface
	{
		/// <summary>
		/// Each instance starts with its own table holding the four typed slots Object, Part,
		/// Instance and Element that the properties below read and write.
		/// </summary>
		protected PropertyTable m_Properties = CreatePropertiesTable();
		/// <summary>
		/// Static, so setting DirectoryName on any instance changes it for all instances.
		/// </summary>
		private static string myDirectoryName = "P:\\Patterns\\PuntoExe\\5.0\\for MelmeLia\\DktCompiler\\PXOAV\\";
		public        static string myLanguageString = "C#";
		public        static string myDescription = "";
		public        static string myTargetLanguage = "GX";
		public        OAVAttributeDefinitionAttributeDescription()
		{
		}
	#region ITemplateInterface

		public virtual bool IsMainTemplate
		{
			get
			{
				// Always true, so this template is treated as a main template.
				return true;
			}
		}	
		public virtual string DirectoryName
		{
			get
			{
				return myDirectoryName;
			}

			set
			{
				myDirectoryName = value;
			}
		}

		public virtual string LanguageString
		{
			get
			{
				return myLanguageString;
			}

			set
			{
				myLanguageString = value;
			}
		}

		public virtual string Description
		{
			get
			{
				return myDescription;
			}

			set
			{
				myDescription = value;
			}
		}

		public virtual string TargetLanguage
		{
			get
			{
				return myTargetLanguage;
			}

			set
			{
				myTargetLanguage = value;
			}
		}

		public virtual PropertyTable PropertiesObject
		{
			get { return m_Properties; }
			set { m_Properties = value; }
		}
		


		[Description("")]
		public virtual Artech.Architecture.Common.Objects.KBObject Object
		{
			get
			{
				// The stored value is cast on read, so a value of another type in this slot fails
				// here rather than on assignment.
				return (Artech.Architecture.Common.Objects.KBObject)m_Properties["Object"];
			}

			set
			{
				m_Properties["Object"] = value;
			}
		}

		[Description("")]
		public virtual Artech.Architecture.Common.Objects.KBObjectPart Part
		{
			get
			{
				return (Artech.Architecture.Common.Objects.KBObjectPart)m_Properties["Part"];
			}

			set
			{
				m_Properties["Part"] = value;
			}
		}

		[Description("")]
		public virtual Artech.Packages.Patterns.Objects.PatternInstance Instance
		{
			get
			{
				return (Artech.Packages.Patterns.Objects.PatternInstance)m_Properties["Instance"];
			}

			set
			{
				m_Properties["Instance"] = value;
			}
		}

		[Description("")]
		public virtual Artech.Packages.Patterns.Objects.PatternInstanceElement Element
		{
			get
			{
				return (Artech.Packages.Patterns.Objects.PatternInstanceElement)m_Properties["Element"];
			}

			set
			{
				m_Properties["Element"] = value;
			}
		}

		/// <summary>
		/// Replaces the whole table, so any Object, Part, Instance or Element set earlier is lost.
		/// </summary>
		public virtual void CreateEmptyPropertiesTable()
		{
			m_Properties = CreatePropertiesTable();
		}


		public virtual void RenderCode(TextWriter writer)
		{
	  // Instance and Element must both be set before this call; Instance also supplies the model
	  // used to load the settings below.
	  PXOAVInstance oavInstance = PXOAVInstance.Load(this.Instance);
	  AttributeElement oav =  oavInstance.GetElement<AttributeElement>(this.Element);
		PXOAVSettings oavProp = PXOAVSettings.Get(this.Instance.Model);
		// Loads the global configuration from the model's settings before Suffix is queried, so
		// the suffix below reflects this model.
		GlobalOAVConfig.FromXml(oavProp);
		GlobalConfigGeneral.FromXml(oavProp.ToXmlDocument());
		XmlDocument xsplitted = this.Instance.PatternPart.ToXmlDocument();
		// Finds the element's own node in the pattern XML by its internal path, to pass as the
		// element context for the parameters object.
		XmlNode splitted = xsplitted.SelectSingleNode(this.Element.InternalPath);
		GlobalConfigGeneral.FromXml(oavProp.ToXmlDocument());
		DktOAVParameters dktGlobal = new DktOAVParameters(oavInstance, splitted);
	
		string prefix=oavInstance.Definition.AttributesPrefix;
		string suffix=GlobalOAVConfig.Config.Suffix("DefinitionAttributes", prefix);
		// The name is the suffix followed by the description name, e.g. suffix "Def" and name
		// "Color" give "DefColor". This value fills Id, name and the Name property.
		string attName=suffix+oav.Description.Name;
		Domain dom= oav.Description.DomainBasedOn;
		// The output needs a domain for idBasedOn, so an attribute without one stops generation
		// with an exception that names it.
		if (dom == null)
			throw new ApplicationException("Attribute \"" + oav.Description.Name + "\" must be defined Based on a Domain.");
		
	
		this.Write(writer, "<Object Type=\"Attribute\" Id=\"");
		this.Write(writer, attName);
		this.Write(writer, "\" name=\"");
		this.Write(writer, attName);
		this.Write(writer, "\" >\r\n");
		this.Write(writer, "	<Properties><Property><Name>Name</Name><Value>");
		this.Write(writer, attName);
		this.Write(writer, "</Value></Property>\r\n");
		this.Write(writer, "	<Property><Name>Title</Name><Value>");
		// The title is free text, so it is XML-escaped first; for example "A & B" is written as "A
		// &amp; B".
		this.Write(writer, System.Security.SecurityElement.Escape(oav.Description.Description));
		this.Write(writer, "</Value></Property>\r\n");
		// The base reference is written as "Domain:" followed by the domain name.
		this.Write(writer, "	<Property><Name>idBasedOn</Name><Value>Domain:");
		this.Write(writer, dom.Name);
		this.Write(writer, "</Value></Property>\r\n");
		this.Write(writer, "	<Property><Name>IsDefault</Name><Value>False</Value></Property></Properties> \r\n");
		this.Write(writer, "</Object>\r\n");


		}
		public virtual void DisposeDomain()
		{
		}

		/// <summary>
		/// Registers the four slots by name and type. The getters above index the table with these
		/// same names, so the strings must match.
		/// </summary>
		private static PropertyTable CreatePropertiesTable()
		{
			PropertyTable table = new PropertyTable();

			PropertySpec spec;
			spec = new PropertySpec("Object", typeof(Artech.Architecture.Common.Objects.KBObject), "", "");
			table.Properties.Add(spec);
			spec = new PropertySpec("Part", typeof(Artech.Architecture.Common.Objects.KBObjectPart), "", "");
			table.Properties.Add(spec);
			spec = new PropertySpec("Instance", typeof(Artech.Packages.Patterns.Objects.PatternInstance), "", "");
			table.Properties.Add(spec);
			spec = new PropertySpec("Element", typeof(Artech.Packages.Patterns.Objects.PatternInstanceElement), "", "");
			table.Properties.Add(spec);

			return table;
		}
	#endregion ITemplateInterface
	}

	[ Serializable() ]
	public class TemplatesClassesFactory
	{
		/// <summary>
		/// The private constructor means the factory is used only through its static method.
		/// </summary>
		private TemplatesClassesFactory()
		{
		}

		public static Template GetTemplateInstance(string templateName)
		{
			// The match is exact and case-sensitive; any other name, including null, returns null.
			if (templateName == "OAVAttributeDefinitionAttributeDescription")
			{
				return new OAVAttributeDefinitionAttributeDescription();
			}
			return null;
		}
	}
}
