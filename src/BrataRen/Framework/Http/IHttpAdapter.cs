/*
 * Abstracts HTTP GET, and POST with a byte payload, reporting results through HttpResponseHandler
 * callbacks.
 */
namespace BrataRen.Framework.Http {
  public interface IHttpAdapter {
    void Get (string url, HttpResponseHandler callback);
    void Post (string url, byte[] payload, HttpResponseHandler callback);
  }
}
