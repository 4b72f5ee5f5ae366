/*
 * Holds a single int as a copyable node whose kind is always NOTIFY_CAR_DESTROYED. CopyFrom
 * accepts only sources of that kind and copies the value and declared type from them. Clone builds
 * an independent copy with both fields set.
 */
using System;

internal sealed class IntValueSnapshot : NonWritableNodeBase
{
  private int value;

  public int GetValue2()
  {
    return this.value;
  }

  public void SetValue(int newValue)
  {
    this.value = newValue;
  }

  [System.Runtime.CompilerServices.SpecialName]
  public override DataType GetKind()
  {
    return DataType.NOTIFY_CAR_DESTROYED;
  }

  /// <summary>
  /// The declared type is copied before the kind check, so a rejected source has already changed
  /// this node's declared type when ArgumentOutOfRangeException is thrown.
  /// </summary>
  public override CopyableBase CopyFrom(CopyableBase source)
  {
    this.SetDeclaredType(source.GetDeclaredType());
    DataType key = source.GetKind();
    if (key != DataType.NOTIFY_CAR_DESTROYED)
      throw new ArgumentOutOfRangeException();
    this.SetValue(((IntValueSnapshot) source).GetValue2());
    return (CopyableBase) this;
  }

  /// <summary>
  /// Sets the value and the declared type on the new instance, matching the two fields that
  /// CopyFrom transfers.
  /// </summary>
  public override CopyableBase Clone()
  {
    IntValueSnapshot copy = new IntValueSnapshot();
    copy.SetValue(this.value);
    copy.SetDeclaredType(this.GetDeclaredType());
    return (CopyableBase) copy;
  }
}
