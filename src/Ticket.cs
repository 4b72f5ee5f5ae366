/// <summary>
/// Pairs a holder that never changes with a serial that can, and bases Equals, ==, the hash and the
/// text form on the serial alone, so tickets of different holders with equal serials count as
/// equal.
/// </summary>
internal sealed class Ticket {
    private readonly Holder owner;
    private int serial;
    public Ticket(int serial, Holder owner) {
        this.serial = serial;
        this.owner = owner;
    }
    public Holder GetOwner() {
        return owner;
    }
    public int GetSerial() {
        return serial;
    }
    /// <summary>
    /// The hash follows the serial, so change it only while this ticket is not a key in a hashed
    /// collection.
    /// </summary>
    public void SetSerial(int serial) {
        this.serial = serial;
    }
    public override bool Equals(object other) {
        if (other is Ticket) {
            return IsSameSerial((Ticket)other);
        }
        return false;
    }
    /// <summary>
    /// The other ticket must not be null; Equals and == filter out null before calling this.
    /// </summary>
    public bool IsSameSerial(Ticket other) {
        return other.serial == serial;
    }
    public static bool operator ==(Ticket left, Ticket right) {
        if (ReferenceEquals(left, right)) {
            return true;
        }
        // Both null already returned true above, so only one null side remains here.
        if (ReferenceEquals(left, null) || ReferenceEquals(right, null)) {
            return false;
        }
        return left.IsSameSerial(right);
    }
    public static bool operator !=(Ticket left, Ticket right) {
        return !(left == right);
    }
    public override int GetHashCode() {
        return serial.GetHashCode();
    }
    public override string ToString() {
        return serial.ToString();
    }
}
