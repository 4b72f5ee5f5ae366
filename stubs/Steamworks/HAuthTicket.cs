// Stand-in for Steamworks.NET's HAuthTicket: the handle of an auth session ticket (Invalid when none was issued).
namespace Steamworks
{
    public struct HAuthTicket
    {
        public static readonly HAuthTicket Invalid = new HAuthTicket(0U);

        public uint m_HAuthTicket;

        public HAuthTicket(uint value)
        {
            m_HAuthTicket = value;
        }
    }
}
