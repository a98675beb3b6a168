/*
 * Two-value mode: FON is zero and SENS is one.
 */
using System.Net.NetworkInformation;

namespace Brideno.Plugins {
  public enum MndClbMode {
    FON = 0,
    SENS = 1
  }

}
