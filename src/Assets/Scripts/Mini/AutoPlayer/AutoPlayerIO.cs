/*
 * Loads a text resource from the ActionFiles folder and turns it into a list of PlayerAction
 * entries, one per non-empty line not starting with "/", in file order. Each line is split on '#'
 * into a keyword and an argument, and multi-part arguments are split further on ';'. A missing
 * resource yields null.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Globalization;

namespace AldeMex {
	public class AutoPlayerIO : MonoBehaviour {
		
		//STATIC FIELDS
		private static readonly string path = "ActionFiles/";

		//METHODS
		public static List<PlayerAction> LoadActionFile (string fileName) {
			//Handle the file
			string fullPath = path + fileName;
			// Resources.Load gives null when no TextAsset exists at that path, so callers must
			// handle null as well as an empty list.
			TextAsset textFileObject = (TextAsset) Resources.Load(fullPath, typeof(TextAsset));
			if (textFileObject == null) {
				Debug.LogError("File " + fullPath + "not found.");
				return null;
			}
			List<PlayerAction> actionsList = new List<PlayerAction>();
			string linea;
			string[] tokens;
			
			StringReader reader = new StringReader(textFileObject.text);
			if (reader != null) {
				while ((linea = reader.ReadLine()) != null) {
					linea = linea.Trim();
					// Trimming first means a comment line may have leading spaces before its "/".
					if (linea != string.Empty && linea.Substring(0,1) != "/") {
						tokens = linea.Split('#');
						PlayerAction playerAction = new PlayerAction();
						switch (tokens[0].Trim()) {
							case "GO_TO_LEVEL":
								playerAction.action = PLAYER_ACTION_TYPE.GO_TO_LEVEL;
								playerAction.levelValue = (LEVEL)System.Enum.Parse(typeof(LEVEL), tokens[1].Trim());
								break;
							case "CALL_BEHAVIOUR":
								playerAction.action = PLAYER_ACTION_TYPE.CALL_BEHAVIOUR;
								playerAction.stringValue = tokens[1].Trim();
								break;
							case "OPEN_INVENTORY":
								playerAction.action = PLAYER_ACTION_TYPE.OPEN_INVENTORY;
								break;
							case "ROTATE_CAMERA":
								playerAction.action = PLAYER_ACTION_TYPE.ROTATE_CAMERA;
								string[] pos3 = tokens[1].Trim().Split(';');
								// "ROTATE_CAMERA # 0;90;0" becomes Vector3(0, 90, 0); the
								// invariant culture makes "." the decimal separator whatever the
								// device locale.
								Vector3 position3 = new Vector3(float.Parse(pos3[0].Trim(), CultureInfo.InvariantCulture), float.Parse(pos3[1].Trim(), CultureInfo.InvariantCulture), float.Parse(pos3[2].Trim(), CultureInfo.InvariantCulture));
								playerAction.vectorValue = position3;
								break;
							case "WAIT":
								playerAction.action = PLAYER_ACTION_TYPE.WAIT_FOR_SECONDS;
								playerAction.floatValue = float.Parse(tokens[1].Trim(), CultureInfo.InvariantCulture);
								break;
							case "RESTORE_GAME":
								playerAction.action = PLAYER_ACTION_TYPE.RESTORE_GAME;
								// tokens is reused here: "RESTORE_GAME # X;name" gives the LEVEL
								// named X and stringValue "name".
								tokens = tokens[1].Trim().Split(';');
								playerAction.levelValue = (LEVEL) System.Enum.Parse(typeof(LEVEL), tokens[0].Trim());
								playerAction.stringValue = tokens[1].Trim();
								break;
						}
						actionsList.Add(playerAction);
					}
				}
				reader.Close();
				return actionsList;
			}
			return null;
		}
	}
}
