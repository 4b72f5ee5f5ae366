// Stand-in for Rewired's InputCategory: a named category that groups input actions.
namespace Rewired
{
    public sealed class InputCategory
    {
        internal InputCategory(int id, string name)
        {
            Id = id;
            Name = name;
        }

        internal int Id { get; }

        internal string Name { get; }
    }
}
