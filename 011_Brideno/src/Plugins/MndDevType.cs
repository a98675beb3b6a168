/*
 * Device types BG through T_VP3, numbered consecutively from zero to four.
 */
using System.Net.NetworkInformation;

namespace Brideno.Plugins {
  public enum MndDevType {
    BG = 0,
    MND = 1,
    NNK = 2,
    Alm = 3,
    T_VP3 = 4
  }
}
