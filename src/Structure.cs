using VallezaFramework;
using UnityEngine;

/// <summary>
/// View opened from the menus; it holds nothing the scripts use yet.
/// </summary>
[RequireComponent(typeof(BaseWindowGenerateScripts))]
public class Structure : BaseWindow
{
    public override void Init()
    {
    }

    protected override void InitView()
    {
    }

    protected override void InitListener()
    {
    }
}
