internal interface jd
{
    Dispatcher<jd, int> __n9a77139eef72c0b7b3b9b87f();
    Dispatcher<jd, int> __ndf2c3b599f39415fa4a9de61();
    Dispatcher<jd, int> __ne085c8f08b7d6a29c1c07ba4();
    Dispatcher<jd, int> __na501d38ded50ec160748d2b6();
    Dispatcher<jd, int> __ne9f4def28ccf9fbcc78a4c85();
    Dispatcher<jd, int> __nd98c52efbe9b7c7d70220483();
    Dispatcher<jd, SoundParameterData> __n9f4c0176553221c8f83f47e9();
}
