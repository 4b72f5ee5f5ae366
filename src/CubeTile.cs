internal sealed class CubeTile
{
    private CubeTile _parent;
    private CubeTile _left;
    private CubeTile _right;
    private bool _marked;
    private bool _fixed;
    private float _volume;
    private double _weight;

    public BoundsHolder boundsHolder = new BoundsHolder();
    public double totalVolume;
    public double surfaceArea;
    public int visitStamp = -1;

    public CubeTile(CubeTile left, CubeTile right, bool isFixed)
    {
        _left = left;
        _right = right;
        _fixed = isFixed;
        if (left != null)
        {
            left._parent = this;
        }
        if (right != null)
        {
            right._parent = this;
        }
    }

    public CubeTile GetParent()
    {
        return _parent;
    }

    public CubeTile GetLeft()
    {
        return _left;
    }

    public CubeTile GetRight()
    {
        return _right;
    }

    public bool IsMarked()
    {
        return _marked;
    }

    public void SetMarked(bool marked)
    {
        _marked = marked;
    }

    public bool IsFixed()
    {
        return _fixed;
    }

    public float GetVolume()
    {
        return _volume;
    }

    public void SetVolume(float volume)
    {
        _volume = volume;
    }

    public double GetWeight()
    {
        return _weight;
    }

    public void SetWeight(double weight)
    {
        _weight = weight;
    }
}
