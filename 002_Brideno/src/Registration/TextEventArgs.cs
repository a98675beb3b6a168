/*
 * Carries one text string as event data; DelayProcessor uses it for its progress messages.
 */
namespace Brideno.Registration;

using System;

public class TextEventArgs : EventArgs
{
      private string text;

      public string Text
      {
            get
            {
                  return text;
            }

            set
            {
                  text = value;
            }
      }
}
