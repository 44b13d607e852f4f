// Stand-in for the GetSocial SDK (social service, no server here): GetSocialError, the failure a refused call reports.
namespace GetSocialSdk.Core
{
	public class GetSocialError
	{
		public string Message { get; private set; }

		GetSocialError(string message)
		{
			Message = message;
		}

		internal static GetSocialError NoService(string what)
		{
			return new GetSocialError(what + " failed: the GetSocial service cannot be reached");
		}
	}
}
