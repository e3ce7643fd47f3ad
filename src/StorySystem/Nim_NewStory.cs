/*
 * Serializable data for story parts and their end actions, edited in the Unity inspector. The only
 * behaviour is ActionClass.Converstaion, which turns the stored ConversationPatch into a Resources
 * path and loads the Conversation.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using static StoryLine;

namespace StorySystem
{
    public class Nim_NewStory : MonoBehaviour
    {
        [Serializable]
        public class Part
        {
            public string Name;
            public int Id;
            public StoryType Type;
            public float Metr;
            public StoryBuyItem BuyItem;
            public StoryMiniGames MinigameType;
            public CarType MinigameCarType;
            public int WaitTime;
            public CarType NeedSpecialCar;
            public ActionClass[] EndActions;
            public String DescriptionExample;
            public bool DontUseDeafultDescription;
        }

        [Serializable]
        public class ActionClass
        {
            public string Name;
            public ActionType Type;
            public SpeakersType SpeakerType;
            public string NameFile;
            public string ConversationPatch;
            public bool InMenu;
            public CoreManager.StoryPassengerCinematic PassengerWithCinematic;

            /// <summary>
            /// Returns null for a null or empty path. Otherwise it strips the first 17 and last 7
            /// characters and loads the result with Resources.Load, which gives null when nothing
            /// is found there.
            /// </summary>
            public Conversation Converstaion()
            {
                if (String.IsNullOrEmpty(ConversationPatch))
                {
                    return null;
                }
                else
                {
                    string namer = ConversationPatch;
                    // The path must be at least 24 characters long, or one of the Remove calls
                    // throws. A 30-character path keeps the 6 characters after the first 17.
                    namer = namer.Remove(0, 17);
                    namer = namer.Remove(namer.Length - 7, 7);
                    Conversation output = (Conversation)Resources.Load(namer, typeof(Conversation));
                    return output;
                }
            }
        }
    }
}
