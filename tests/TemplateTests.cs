/*
 * Drives the template as the host does: it fetches the template from the factory by name, sets the
 * Instance and Element inputs by key, and renders into a StringWriter. Instance builds a KB that
 * holds only the Money domain, so the first attribute resolves its domain and the second does not.
 * The tests also cover factory name matching, clearing inputs, and suffix fallback.
 */
using System;
using System.IO;
using System.Xml;
using Artech.Architecture.Common.Objects;
using Artech.Genexus.Common.Objects;
using Artech.Packages.Patterns.Objects;
using Artech.TemplateEngine;
using PuntoExe.Patterns.PXOAV;
using PuntoExe.Patterns.PXOAV.Helpers;
using Xunit;

public class TemplateTests
{
	const string Name = "OAVAttributeDefinitionAttributeDescription";
	/// <summary>
	/// The &amp;amp; is parsed to a plain "&amp;", so the expected output shows the renderer
	/// escaping it again.
	/// </summary>
	const string InstanceXml = "<instance><definition attributesPrefix=\"Inv\">"
		+ "<attribute><description name=\"Amount\" description=\"Invoice &amp; amount\" domain=\"Money\"/></attribute>"
		+ "<attribute><description name=\"Notes\" description=\"Free notes\" domain=\"Text\"/></attribute>"
		+ "</definition></instance>";

	static PatternInstance Instance(string settings)
	{
		KBModel model = new KBModel();
		model.Objects.Add(new Domain { Name = "Money", Model = model });
		XmlDocument document = new XmlDocument();
		document.LoadXml(settings);
		model.PatternSettings[PXOAVSettings.PatternName] = document;
		// Because only Money is added, attribute 2's domain "Text" is not found, which is the
		// failing case tested below.
		return new PatternInstance { Model = model, PatternPart = new KBObjectPart(InstanceXml) };
	}

	static string Render(int attribute, StringWriter writer)
	{
		ITemplateInterface template = (ITemplateInterface)TemplatesClassesFactory.GetTemplateInstance(Name);
		template.PropertiesObject["Instance"] = Instance("<settings><suffix name=\"DefinitionAttributes\" value=\"Def\"/></settings>");
		// The position is spliced into a 1-based XPath, so 1 selects Amount and 2 selects Notes.
		template.PropertiesObject["Element"] = new PatternInstanceElement { InternalPath = "/instance/definition/attribute[" + attribute + "]" };
		template.RenderCode(writer);
		return writer.ToString();
	}

	[Fact]
	public void FactoryGivesTheTemplateByItsExactNameOnly()
	{
		Assert.True(((IMainTemplateInterface)TemplatesClassesFactory.GetTemplateInstance(Name)).IsMainTemplate);
		// Lowercasing the name yields null, so factory lookup is case-sensitive.
		Assert.Null(TemplatesClassesFactory.GetTemplateInstance(Name.ToLowerInvariant()));
	}

	[Fact]
	public void RendersTheDefinitionAttribute()
	{
		string xml = Render(1, new StringWriter());
		// The Id is built as prefix "Inv" from the definition, plus suffix "Def" from the
		// settings, plus name "Amount".
		Assert.StartsWith("<Object Type=\"Attribute\" Id=\"InvDefAmount\" name=\"InvDefAmount\" >", xml);
		Assert.Contains("<Name>Title</Name><Value>Invoice &amp; amount</Value>", xml);
		Assert.Contains("<Name>idBasedOn</Name><Value>Domain:Money</Value>", xml);
	}

	[Fact]
	public void DomainMissingFromTheKBThrowsAndWritesNothing()
	{
		StringWriter writer = new StringWriter();
		ApplicationException e = Assert.Throws<ApplicationException>(() => Render(2, writer));
		Assert.Contains("\"Notes\"", e.Message);
		// The writer is expected to stay empty, so the missing domain must be detected before any
		// text is written.
		Assert.Equal("", writer.ToString());
	}

	[Fact]
	public void InputsAreSetByNameAndDroppedByCreateEmptyPropertiesTable()
	{
		OAVAttributeDefinitionAttributeDescription template = (OAVAttributeDefinitionAttributeDescription)TemplatesClassesFactory.GetTemplateInstance(Name);
		PatternInstance instance = Instance("<settings/>");
		template.PropertiesObject["Instance"] = instance;
		Assert.Same(instance, template.Instance);
		template.CreateEmptyPropertiesTable();
		// After the table is recreated, the template's Instance no longer returns the object that
		// was set.
		Assert.Null(template.Instance);
	}

	[Fact]
	public void SuffixIsThePrefixAloneWhereNoneIsConfigured()
	{
		GlobalOAVConfig.FromXml(PXOAVSettings.Get(Instance("<settings><suffix name=\"Other\" value=\"X\"/></settings>").Model));
		// Only a suffix named "Other" is configured, so the lookup for "DefinitionAttributes"
		// falls back to the prefix alone.
		Assert.Equal("Inv", GlobalOAVConfig.Config.Suffix("DefinitionAttributes", "Inv"));
	}
}
