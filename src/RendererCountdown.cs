/*
 * Counts down calls to Tick and disables the mesh renderer on the call that reaches zero. For
 * example, a count of 3 disables it on the third Tick. A start count of 0 or less never disables
 * it.
 */
using UnityEngine;

internal sealed class RendererCountdown
{
  private int remaining;
  private MeshRenderer meshRenderer;

  public RendererCountdown(int count, MeshRenderer renderer)
  {
    this.remaining = count;
    this.meshRenderer = renderer;
  }

  public void Tick()
  {
    if (this.remaining <= 0)
      return;
    --this.remaining;
    // Only the step that lands exactly on zero acts, and a destroyed or null renderer is skipped.
    if (this.remaining != 0 || !((Object) this.meshRenderer != (Object) null))
      return;
    this.meshRenderer.enabled = false;
  }
}
