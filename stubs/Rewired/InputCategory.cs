// Stand-in for Rewired's InputCategory: a named category that groups input actions.
namespace Rewired
{
    public sealed class InputCategory
    {
        internal InputCategory(int id, string name)
        {
            this.id = id;
            this.name = name;
            descriptiveName = name;
        }

        public int id { get; }

        public string name { get; }

        public string descriptiveName { get; }
    }
}
