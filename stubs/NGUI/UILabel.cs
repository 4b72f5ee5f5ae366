// Stand-in for NGUI's UILabel: a widget holding the text that it shows.
public class UILabel : UIWidget
{
    private string _text = string.Empty;

    public string text
    {
        get { return _text; }
        set { _text = value ?? string.Empty; }
    }
}
