/*
 * Set of integer ids; adding an id that is already present changes nothing.
 */
using System.Collections.Generic;

internal sealed class IdTracker
{
  private HashSet<int> _ids = new HashSet<int>();

  public void AddId(int id)
  {
    _ids.Add(id);
  }

  public bool ContainsId(int id)
  {
    return _ids.Contains(id);
  }
}
