// Does the host IDE's part: builds a KB from the sample files, gets the template by name, sets its
// inputs by name and renders it on the console.
using System;
using System.IO;
using System.Xml;
using Artech.Architecture.Common.Objects;
using Artech.Genexus.Common.Objects;
using Artech.Packages.Patterns.Objects;
using Artech.TemplateEngine;
using PuntoExe.Patterns.PXOAV;

KBModel model = new KBModel();
for (int i = 4; i < args.Length; i++)
	model.Objects.Add(new Domain { Name = args[i], Model = model });
XmlDocument settings = new XmlDocument();
settings.Load(args[2]);
model.PatternSettings[PXOAVSettings.PatternName] = settings;
PatternInstance instance = new PatternInstance { Model = model, PatternPart = new KBObjectPart(File.ReadAllText(args[1])) };

ITemplateInterface template = TemplatesClassesFactory.GetTemplateInstance(args[0]) as ITemplateInterface;
if (template == null)
{
	Console.Error.WriteLine("No template named " + args[0] + ".");
	return 1;
}
template.PropertiesObject["Instance"] = instance;
template.PropertiesObject["Element"] = new PatternInstanceElement { InternalPath = args[3] };
try
{
	template.RenderCode(Console.Out);
}
catch (ApplicationException e)
{
	Console.Error.WriteLine(e.Message);
	return 1;
}
return 0;
