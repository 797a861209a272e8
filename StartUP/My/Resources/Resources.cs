/*
 * Gives the assembly lazy access to its embedded resources named "StartUP.Resources" through one
 * shared ResourceManager, and stores a culture setting beside it. Both are static, so every caller
 * shares the same manager and the same culture value.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Globalization;
using System.Resources;
using System.Runtime.CompilerServices;

namespace StartUP.My.Resources
{
	[StandardModule]
	[HideModuleName]
	internal sealed class Resources
	{
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static ResourceManager ResourceManager
		{
			get
			{
				// The manager is built on the first read and cached in resourceMan, so later reads
				// return the same instance.
				if (object.ReferenceEquals(StartUP.My.Resources.Resources.resourceMan, null))
				{
					ResourceManager resourceManager = new ResourceManager("StartUP.Resources", typeof(StartUP.My.Resources.Resources).Assembly);
					StartUP.My.Resources.Resources.resourceMan = resourceManager;
				}
				return StartUP.My.Resources.Resources.resourceMan;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static CultureInfo Culture
		{
			get
			{
				return StartUP.My.Resources.Resources.resourceCulture;
			}
			set
			{
				StartUP.My.Resources.Resources.resourceCulture = value;
			}
		}

		private static ResourceManager resourceMan;

		private static CultureInfo resourceCulture;
	}
}
