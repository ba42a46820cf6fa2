/*
 * Which actors a factory allows; as Flags, Companion | Observer gives 3.
 */
namespace ralrofen.common
{
  using System;

  [Flags]
  public enum AllowedActors
  {
    Companion = 1,
    Observer = 2
  }
}
