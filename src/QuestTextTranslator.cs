/*
 * Turns a quest into display text by filling its settings template with numbers or with names
 * looked up by param[1]. An editor-only import fills the three name tables from text files.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using RTLService;

public class QuestTextTranslator : MonoBehaviour {
	public string[] passengerNames;
	public string[] carNames;
	public string[] obstacleNames;

	[ContextMenu( "Import" )]
	void import() {
		StreamReader reader = new StreamReader( "c:\\taxido\\cars.txt" );
		List<string> text = new List<string>();
		while ( reader.EndOfStream == false ) {
			text.Add( RTL.GetText( reader.ReadLine(), RTL.NumberFormat.English, false ).Trim() );
		}
		reader.Close();
		carNames = text.ToArray();
		reader = new StreamReader( "c:\\taxido\\passengers.txt" );
		text = new List<string>();
		while ( reader.EndOfStream == false ) {
			text.Add( RTL.GetText( reader.ReadLine(), RTL.NumberFormat.English, false ).Trim() );
		}
		reader.Close();
		passengerNames = text.ToArray();
		reader = new StreamReader( "c:\\taxido\\obstacles.txt" );
		text = new List<string>();
		while ( reader.EndOfStream == false ) {
			text.Add( RTL.GetText( reader.ReadLine(), RTL.NumberFormat.English, false ).Trim() );
		}
		reader.Close();
		obstacleNames = text.ToArray();
	}
	public string GetQuestDescText( Quest quest, QuestSettings settings ) {
		string template = settings.GetDescriptionText( quest.type );
		// With no params, the template is returned unfilled.
		if ( quest.param == null || quest.param.Length == 0 ) {
			return template;
		}
		string txt = template.Replace( "{0}", quest.param[0].ToString() );
		if ( quest.param.Length == 1 ) {
			return txt;
		}
		// For the listed types, param[1] is an index into a name table or a raw number. An index
		// outside the table throws.
		switch ( quest.type ) {
		case QuestType.PickUpSpecificPassenger:
		case QuestType.PickUpSpecificPassengerOneGame:
		case QuestType.DropOffSpecificPassengers:
		case QuestType.DropOffSpecificPassengersOneGame:
			return txt.Replace( "{1}", passengerNames[quest.param[1]] );
		case QuestType.HornForSpecificCar:
		case QuestType.CrashIntoSpecificCar:
			return txt.Replace( "{1}", carNames[quest.param[1]] );
		case QuestType.HitObstacle:
			return txt.Replace( "{1}", obstacleNames[quest.param[1]] );
		case QuestType.GoMoreThanXSpeed:
		case QuestType.GoMoreThanXSpeedOneGame:
		case QuestType.GoLessThanXSpeed:
		case QuestType.GoLessThanXSpeedOneGame:
			return txt.Replace( "{1}", quest.param[1].ToString() );

		}
		// Other types with several params replace each {j} with param[j], starting again from the
		// template. For example, params 3 and 7 fill {0} with 3 and {1} with 7.
		for ( int j = 0; j < quest.param.Length; j++ ) {
			template = template.Replace( "{" + j + "}", quest.param[j].ToString() );
		}
		return template;
	}


}
