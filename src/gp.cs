internal enum gp
{
    Jpg
}
