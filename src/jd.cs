internal interface jd
{
    Dispatcher<jd, int> OnFadeInStarted();
    Dispatcher<jd, int> OnPulseStarted();
    Dispatcher<jd, int> OnProgressStarted();
    Dispatcher<jd, int> __na501d38ded50ec160748d2b6();
    Dispatcher<jd, int> __ne9f4def28ccf9fbcc78a4c85();
    Dispatcher<jd, int> __nd98c52efbe9b7c7d70220483();
    Dispatcher<jd, SoundParameterData> __n9f4c0176553221c8f83f47e9();
}
