/*
 * Plays a fresh copy of the given Conversation and passes end as its finish callback; only the
 * latest copy is kept in _currentConversation.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using VacuumShaders.CurvedWorld;

public class SpeakerManager : MonoBehaviour
{

    public List<Nim_Speaker> AvailbleSpeakers;


	Conversation _currentConversation;

	public void PlayThisConversation(Conversation c, System.Action end)
	{
		_currentConversation = Instantiate(c) as Conversation;
    _currentConversation.Play(end);
	}

}
