/*
 * Callback receiving the response text together with an HttpError outcome.
 */
namespace BrataRen.Framework.Http {
  public delegate void HttpResponseHandler (string responseText, HttpError error);
}
