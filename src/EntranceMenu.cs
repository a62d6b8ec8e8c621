/*
 * Re-enables input through Main ten frames after this menu has finished disappearing, using a
 * coroutine attached through SceneAttachment.
 */
using System;
using System.Collections;
using BrataRen.Framework.SceneAttach;
using UnityEngine;

public class EntranceMenu : MenuSystem.Menu
{
	public MenuSystem.MenuManager menuManager;
	private static Action onDone;

	internal override void Present(Action onComplete)
	{
		onComplete();
	}

	internal override void OnMenuDidDisappear()
	{
		base.OnMenuDidDisappear();
		SceneAttachment.AttachCoroutine(PerformAfter(10, () => { Main.GetInstance().EnableInput(); }));
	}

	IEnumerator PerformAfter(int frames, Action work)
	{
		// Each yield null waits one frame, so work runs after the given number of frames.
		for (int i = 0; i < frames; i++)
			yield return null;
		work();
	}
}
