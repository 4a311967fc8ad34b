/*
 * A delegate for methods taking one message string, returning nothing.
 */
namespace Renlavex.Api
{
  public delegate void Send(string message);
}
