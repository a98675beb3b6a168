/*
 * Plugin modes: None is zero, then KSP and SKU.
 */
namespace Brideno.Plugins {
  public enum KronosPluginMode {
    None = 0,
    KSP = 1,
    SKU = 2
  }
}
