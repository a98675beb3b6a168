/*
 * Attribute holding one integer index, zero unless given, which ItemsListArrayConvertor reads to
 * choose which property's value represents an object.
 */
using System;

namespace Brideno
{
  public class ItemIndexAttribute : System.Attribute
  {
    private int i = 0;

    public ItemIndexAttribute()
    {
    }
    public ItemIndexAttribute(int i)
    {
      this.i = i;
    }
    public int Index { get { return i; } set { i = value; } }
};}
