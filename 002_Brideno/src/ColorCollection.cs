/*
 * Maps integers onto an eleven-color palette built once in the static constructor, either by
 * wrapping an index or by random pick.
 */
using System.Collections.Generic;
using System.Drawing;
using System;

namespace Brideno
{
  public abstract class ColorCollection
  {
    private static List<Color> colors;
    private static Random random;

    static ColorCollection()
    {
      colors = new List<Color>();
      random = new Random();
      colors.Add(Color.Black);
      colors.Add(Color.Red);
      colors.Add(Color.Green);
      colors.Add(Color.Blue);
      colors.Add(Color.Violet);
      colors.Add(Color.Brown);
      colors.Add(Color.Orange);
      colors.Add(Color.Olive);
      colors.Add(Color.Gray);
      colors.Add(Color.Gold);
      colors.Add(Color.IndianRed);
    }

    /// <summary>
    /// Wraps num with %, e.g. 13 % 11 = 2 gives Green; a negative num gives a negative remainder,
    /// which the list indexer rejects.
    /// </summary>
    public static Color GetColor(int num)
    {
      int n;
      if (colors != null)
      {
        n = num % colors.Count;
        return colors[n];
      }
      n = num % colors.Count;
      return colors[n];
    }

    /// <summary>
    /// Next(Count) yields 0 to 10, so the wrap changes nothing.
    /// </summary>
    public static Color GetColor()
    {
      return GetColor(random.Next(colors.Count));
    }
  }
}
