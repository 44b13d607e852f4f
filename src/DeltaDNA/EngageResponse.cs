/*
 * Callback shape for an Engage reply: response text, status code, error.
 */
namespace DeltaDNA
{
    public delegate void EngageResponse(string response, int statusCode, string error);
}
