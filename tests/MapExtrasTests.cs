using System.Linq;
using UnityEngine;
using Xunit;

public class MapExtrasTests
{
    [Fact]
    public void J13_Explore()
    {
        CoreManager core = MapGame.Enter();
        System.Console.WriteLine("EXC " + StandIn.Engine.ExceptionsLogged + " state=" + core.MyCarController.CurrentCarState + " gs=" + core.CurrentGameState + " t=" + Time.time);
        System.Console.WriteLine("clip " + core.MyRadioPlayer.MyAudioSource.clip + " on " + core.MyRadioPlayer.TurnOn + " tut " + core.MyTutorialClass.MyGameObject.activeSelf + " " + core.MyTutorialClass.CurrentState);
        core.MyGamePlayHUD.OnGasAccButtonClick_Down();
        var sw = System.Diagnostics.Stopwatch.StartNew();
        Game.Frames(500);
        System.Console.WriteLine("EXC " + StandIn.Engine.ExceptionsLogged + " state=" + core.MyCarController.CurrentCarState + " clip " + core.MyRadioPlayer.MyAudioSource.clip + " on " + core.MyRadioPlayer.TurnOn + " ms " + sw.ElapsedMilliseconds+ " t=" + Time.time + " z=" + core.MyCarController.CarTransform.position.z);
    }
}
