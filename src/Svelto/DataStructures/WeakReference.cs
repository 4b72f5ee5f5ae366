namespace Svelto.DataStructures
{
    public class WeakReference<T> where T : class
    {
        public WeakReference(T target)
        {
            _reference = new System.WeakReference(target);
        }

        public T Target
        {
            get { return _reference.Target as T; }
        }

        readonly System.WeakReference _reference;
    }
}
