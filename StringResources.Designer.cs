using System.Globalization;
using System.Resources;

[global::System.Diagnostics.DebuggerNonUserCode]
internal sealed class StringResources
{
	private static ResourceManager resourceManager;

	private static CultureInfo resourceCulture;

	internal StringResources()
	{
	}

	internal static ResourceManager GetResourceManager()
	{
		if (object.ReferenceEquals(resourceManager, null))
		{
			ResourceManager manager = new ResourceManager(ResourceStrings.GetString(1450933219), typeof(StringResources).Assembly);
			StringResources.resourceManager = manager;
		}
		return StringResources.resourceManager;
	}

	internal static CultureInfo GetResourceCulture()
	{
		return StringResources.resourceCulture;
	}

	internal static void SetResourceCulture(CultureInfo cultureInfo)
	{
		StringResources.resourceCulture = cultureInfo;
	}

	internal static string GetLocalizedString()
	{
		return StringResources.GetResourceManager().GetString(ResourceStrings.GetString(1450932999), StringResources.resourceCulture);
	}
}
