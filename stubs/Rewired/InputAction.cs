// Stand-in for Rewired's InputAction: a named input action with its id, category and type.
namespace Rewired
{
    public sealed class InputAction
    {
        internal InputAction(int id, string name, int categoryId, InputActionType type)
        {
            this.id = id;
            Name = name;
            descriptiveName = name;
            this.categoryId = categoryId;
            this.type = type;
        }

        public int id { get; }

        internal string Name { get; }

        public string descriptiveName { get; }

        public int categoryId { get; }

        public InputActionType type { get; }
    }
}
