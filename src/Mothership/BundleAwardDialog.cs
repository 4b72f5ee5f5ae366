/*
 * Bundle award dialog that registers itself with the injected BundleAwardController and offers
 * Show and Hide, which toggle both this component and its GameObject.
 */
using Svelto.IoC;
using UnityEngine;

namespace Mothership
{

  public class BundleAwardDialog : MonoBehaviour, IDependencyInjectable
  { 
    [Inject] public BundleAwardController Controller { get; set; }
    public UIButton Submit;
    public UILabel Bundles;

    public void Show() 
    {
      enabled = true; 
      gameObject.SetActive(true);
    }
    public void Hide() 
    {
      enabled = false; 
      gameObject.SetActive(false);
    }

    public void OnDependenciesInjected()
    {
      Controller.SetDialog(this);
    }
  }
}
