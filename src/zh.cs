internal interface zh
{
    string kxj();
}
