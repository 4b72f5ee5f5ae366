internal enum ErrorOption
{
    None = 0
}
