using System.Linq;
using UnityEngine;
using Xunit;

public class MapExtrasTests
{
    [Fact]
    public void J13_Explore()
    {
        CoreManager core = MapGame.Enter();
        System.Console.WriteLine("EXC " + StandIn.Engine.ExceptionsLogged + " state=" + core.MyCarController.CurrentCarState + " gs=" + core.CurrentGameState);
        System.Console.WriteLine("musics " + string.Join(",", RadioSystem.Instance.RadioMusics.Select(p => p.name)) + " voices " + string.Join(",", RadioSystem.Instance.RadioVoices.Select(p => p.name)));
        System.Console.WriteLine("clip " + core.MyRadioPlayer.MyAudioSource.clip + " on " + core.MyRadioPlayer.TurnOn + " tut " + core.MyTutorialClass.MyGameObject.activeSelf);
        Game.Frames(100);
        System.Console.WriteLine("EXC " + StandIn.Engine.ExceptionsLogged + " state=" + core.MyCarController.CurrentCarState + " clip " + core.MyRadioPlayer.MyAudioSource.clip + " on " + core.MyRadioPlayer.TurnOn);
    }
}
