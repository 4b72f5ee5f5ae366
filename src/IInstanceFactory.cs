internal interface IInstanceFactory<T>
{
    T Create();
}
