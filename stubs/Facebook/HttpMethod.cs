// Stands in for the Facebook SDK for Unity (v5/6 era): the HTTP verb FB.API takes, in the SDK's
// Facebook namespace.
namespace Facebook
{
	public enum HttpMethod
	{
		GET,
		POST,
		DELETE
	}
}
