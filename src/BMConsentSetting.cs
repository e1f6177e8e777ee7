/*
 * Stores a company name, three URLs and a CRM email in a ScriptableObject asset, with a check that
 * all are set.
 */
using UnityEngine;

public class BMConsentSetting : ScriptableObject
{
	public string companyDisplayName;

	public string termsOfServiceURL;

	public string privacyPolicyURL;

	public string advertisingPartnersURL;

	public string emailAddressForCRM;

	/// <summary>
	/// Returns false at the first null or empty field, so whitespace-only strings still count as
	/// filled.
	/// </summary>
	public bool DidFillEverything()
	{
		if (string.IsNullOrEmpty(companyDisplayName))
		{
			return false;
		}
		if (string.IsNullOrEmpty(termsOfServiceURL))
		{
			return false;
		}
		if (string.IsNullOrEmpty(privacyPolicyURL))
		{
			return false;
		}
		if (string.IsNullOrEmpty(advertisingPartnersURL))
		{
			return false;
		}
		if (string.IsNullOrEmpty(emailAddressForCRM))
		{
			return false;
		}
		return true;
	}
}
