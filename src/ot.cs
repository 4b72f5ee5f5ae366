using UnityEngine;

internal interface ot
{
    Dispatcher<ot, int> __n3dea517f494ecec8f5551405();
    Dispatcher<ot, int> __n83caac88e4018dba88f84438();
    Dispatcher<ot, int> __n865e94eba075853229e86922();
    Renderer __nd5c36f6251e6d0d61d8fb742();
    Renderer __ne86d7754baffec18dc7e3cb0();
    float __n015bdaa415b9d6ad0a5a4cef();
    void __n5bb00af7035aae8b7ff150ce(float value);
    float __n8ac72cca4830463e6fd4acb6();
    float __ndc6b18dbf06ed3c4efb344c0();
    void __n2e5844bef66d7fac33042dde(float value);
    float __nadf52522ec86ff488eb88494();
    float __ne21e53967f2e6746534c9451();
    void __n877e8b1feee6a849b55ac4ac(float value);
    float __n287dbae62e32ce540a444f49();
    float __n156cfd60b3c8a338a9b9bac8();
    void __n78759e954de5914df8c6950c(float value);
    float __n3931024bf0ec9dbfdf18258d();
    float __n97ff0daf207285b5da95f7d5();
    void __n193ec51737e9e5149e7e4c0c(float value);
    float __n5eb5e33668da1f5796a5c8a7();
}
