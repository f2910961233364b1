/*
 * Holds string values keyed by string, one dictionary per entry.
 */
using System.Collections.Generic;

namespace SmartFramework.Globalization
{
  internal class StringEntry
  {
    public Dictionary<string, string> Values = new Dictionary<string, string>();
  }
}
