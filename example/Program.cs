/*
 * Runs the plug-in against a console host until a line is read.
 */
using System;
using Resto.Front.Api;

var host = new Host(args[0], args[1]);
PluginContext.Log = host;
PluginContext.Operations = host;
using (new Plugin.EntryPoint())
	Console.ReadLine();
