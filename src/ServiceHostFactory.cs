internal interface ServiceHostFactory : IInstanceFactory<IServiceHost>
{
}
