internal interface bih : Svelto.ES.Legacy.IComponent
{
    void __ne00ff7c36a39a7b04f77b3a3(bool frozen);
}
