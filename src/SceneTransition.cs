/*
 * Runs scene changes behind a set of door tweens. ChangeScene closes the doors by playing them in
 * reverse, disables UI input and records the target scene, which OnClosed then loads. After the
 * new level loads, the time scale is reset to 1, an ad may be shown if the change was flagged for
 * one, and one second later the doors play forward again and input is re-enabled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;
using uTools;
using UnityEngine.EventSystems;
using Soomla.Levelup;

public class SceneTransition : Singleton<SceneTransition>
{
	public uTweenPosition[] doors;

	private string sceneToLoad;
	private bool areClosed;
	private bool goodTimeForAd;

	void Start()
	{

	}

	protected override void Awake(){
		base.Awake();
		OpenDoors();
	}

	IEnumerator OnLevelWasLoaded()
	{	
		Time.timeScale = 1;	

		if(goodTimeForAd && Singleton<AdManager>.Instance.ShouldShowAd() && Singleton<AdManager>.Instance.AdIsReady()){	
			Singleton<AdManager>.Instance.Show();
		}

		yield return new WaitForSeconds(1);
		gameObject.SetActive(false);
		gameObject.SetActive(true);


		OpenDoors();
	}

	internal void AdShown(){
		Application.LoadLevel(sceneToLoad);		
	}

	void OpenDoors()
	{
		EventSystem eventSystem = GameObject.FindObjectOfType<EventSystem>();
		eventSystem.enabled = true;
		areClosed = false;
		foreach (uTweenPosition door in doors)
		{
			door.Rewind();
			door.Play(PlayDirection.Forward);
		}
	}

	public void CloseDoors(bool _goodTimeForAd = false)
	{
		EventSystem eventSystem = GameObject.FindObjectOfType<EventSystem>();
		// Moves this object last among its siblings so the doors draw over the other UI under the
		// same parent.
		transform.SetAsLastSibling();
		eventSystem.enabled = false;
		areClosed = true;
		goodTimeForAd = _goodTimeForAd;
		doors[0].transform.parent.gameObject.SetActive(true);
		foreach (uTweenPosition door in doors)
		{
			door.Rewind();
			door.Play(PlayDirection.Reverse);
		}
	}

	public void OnClosed()
	{
		// The same callback serves both directions: after closing it loads the pending scene, and
		// after opening it hides the door parent.
		if (areClosed) Application.LoadLevel(sceneToLoad);
		else doors[0].transform.parent.gameObject.SetActive(false);
	}	

	IEnumerator DespawnDelay()
	{
		PoolManager.Pools["UI"].DespawnAll();
		PoolManager.Pools["Effects"].DespawnAll();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
	}

	public void ChangeScene(string sceneName, bool goodTimeForAd = false)
	{
		CloseDoors(goodTimeForAd);
		sceneToLoad = sceneName;
	}
}
