/// <summary>
///   A strongly-typed resource class, for looking up localized strings, etc.
/// </summary>
[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
internal sealed class Resources2 {
	
	private static global::System.Resources.ResourceManager resourceMan;
	
	private static global::System.Globalization.CultureInfo resourceCulture;
	
	internal Resources2() {
	}
	
	/// <summary>
	///   Returns the cached ResourceManager instance used by this class.
	/// </summary>
	internal static global::System.Resources.ResourceManager GetResourceManager() {
		// Created on first use without a lock. Concurrent first calls may each build one, and the
		// last assignment stays.
		if (object.ReferenceEquals(resourceMan, null)) {
			global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager(ResourceStrings.GetString(1450932758), typeof(Resources2).Assembly);
			resourceMan = temp;
		}
		return resourceMan;
	}
	
	/// <summary>
	///   Returns the culture used for all resource lookups using this strongly typed resource class.
	/// </summary>
	internal static global::System.Globalization.CultureInfo GetResourceCulture() {
		// Null means lookups use the current thread's UI culture.
		return resourceCulture;
	}
	
	/// <summary>
	///   Overrides the current thread's CurrentUICulture property for all
	///   resource lookups using this strongly typed resource class.
	/// </summary>
	internal static void SetResourceCulture(global::System.Globalization.CultureInfo value) {
		resourceCulture = value;
	}
	
	internal static string GetResourceString() {
		// Looks up one fixed resource name in resourceCulture.
		return GetResourceManager().GetString(ResourceStrings.GetString(1450932292), resourceCulture);
	}
}
