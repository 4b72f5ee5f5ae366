using System;
using System.Collections.Generic;

namespace Svelto.DataStructures
{
    public class LeftLeaningKeyedRedBlackTree<TKey>
    {
        public int Count
        {
            get { return _count; }
        }

        public TKey MinimumKey
        {
            get
            {
                if (_root == null)
                {
                    throw new InvalidOperationException("The tree is empty");
                }

                return Minimum(_root).key;
            }
        }

        public void Add(TKey key)
        {
            _root = Add(_root, key);
            _root.isRed = false;
        }

        public bool Remove(TKey key)
        {
            if (Contains(key) == false)
            {
                return false;
            }

            if (IsRed(_root.left) == false && IsRed(_root.right) == false)
            {
                _root.isRed = true;
            }

            _root = Remove(_root, key);
            _count--;

            if (_root != null)
            {
                _root.isRed = false;
            }

            return true;
        }

        bool Contains(TKey key)
        {
            Node node = _root;

            while (node != null)
            {
                int comparison = _comparer.Compare(key, node.key);

                if (comparison == 0)
                {
                    return true;
                }

                node = comparison < 0 ? node.left : node.right;
            }

            return false;
        }

        Node Add(Node node, TKey key)
        {
            if (node == null)
            {
                _count++;
                return new Node(key);
            }

            int comparison = _comparer.Compare(key, node.key);

            if (comparison < 0)
            {
                node.left = Add(node.left, key);
            }
            else if (comparison > 0)
            {
                node.right = Add(node.right, key);
            }
            else
            {
                node.key = key;
            }

            return Balance(node);
        }

        Node Remove(Node node, TKey key)
        {
            if (_comparer.Compare(key, node.key) < 0)
            {
                if (IsRed(node.left) == false && IsRed(node.left.left) == false)
                {
                    node = MoveRedLeft(node);
                }

                node.left = Remove(node.left, key);
            }
            else
            {
                if (IsRed(node.left))
                {
                    node = RotateRight(node);
                }

                if (_comparer.Compare(key, node.key) == 0 && node.right == null)
                {
                    return null;
                }

                if (IsRed(node.right) == false && IsRed(node.right.left) == false)
                {
                    node = MoveRedRight(node);
                }

                if (_comparer.Compare(key, node.key) == 0)
                {
                    node.key = Minimum(node.right).key;
                    node.right = RemoveMinimum(node.right);
                }
                else
                {
                    node.right = Remove(node.right, key);
                }
            }

            return Balance(node);
        }

        Node RemoveMinimum(Node node)
        {
            if (node.left == null)
            {
                return null;
            }

            if (IsRed(node.left) == false && IsRed(node.left.left) == false)
            {
                node = MoveRedLeft(node);
            }

            node.left = RemoveMinimum(node.left);

            return Balance(node);
        }

        static Node Minimum(Node node)
        {
            while (node.left != null)
            {
                node = node.left;
            }

            return node;
        }

        static bool IsRed(Node node)
        {
            return node != null && node.isRed;
        }

        static Node RotateLeft(Node node)
        {
            Node right = node.right;
            node.right = right.left;
            right.left = node;
            right.isRed = node.isRed;
            node.isRed = true;
            return right;
        }

        static Node RotateRight(Node node)
        {
            Node left = node.left;
            node.left = left.right;
            left.right = node;
            left.isRed = node.isRed;
            node.isRed = true;
            return left;
        }

        static void FlipColors(Node node)
        {
            node.isRed = !node.isRed;
            node.left.isRed = !node.left.isRed;
            node.right.isRed = !node.right.isRed;
        }

        static Node MoveRedLeft(Node node)
        {
            FlipColors(node);

            if (IsRed(node.right.left))
            {
                node.right = RotateRight(node.right);
                node = RotateLeft(node);
                FlipColors(node);
            }

            return node;
        }

        static Node MoveRedRight(Node node)
        {
            FlipColors(node);

            if (IsRed(node.left.left))
            {
                node = RotateRight(node);
                FlipColors(node);
            }

            return node;
        }

        static Node Balance(Node node)
        {
            if (IsRed(node.right) && IsRed(node.left) == false)
            {
                node = RotateLeft(node);
            }

            if (IsRed(node.left) && IsRed(node.left.left))
            {
                node = RotateRight(node);
            }

            if (IsRed(node.left) && IsRed(node.right))
            {
                FlipColors(node);
            }

            return node;
        }

        sealed class Node
        {
            public Node(TKey key)
            {
                this.key = key;
                isRed = true;
            }

            public TKey key;
            public Node left;
            public Node right;
            public bool isRed;
        }

        readonly IComparer<TKey> _comparer = Comparer<TKey>.Default;
        Node _root;
        int _count;
    }
}
