/*
 * Hands each uploaded message to every Listen subscriber, if there are any.
 */
namespace Renlavex.Api
{
  public static class Messenger
  {
    public static event Send Listen;
   
    public static void Upload(string message)
    {
      Listen?.Invoke(message);
    }
  }
}
