/*
 * Loads each queued table from the "Tables/" resource path, registers it and reports when every
 * table has initialised. AddData queues names, and StartLoadResourceScriptObjects stores the
 * callback and runs the coroutine. The coroutine's load callbacks cache each asset, add it to
 * TemplateManager.TemplateDataDic by runtime type, call its Init and mark a slot.
 * OnStringFileLoaded calls the stored callback once all slots are marked.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MiteTo.Dralatra.Templates
{
	public class TemplateLoader : MonoBehaviour
	{
		public List<string> tableNeedtoLoad = new List<string> ();
		private Action completeCallback;

		public static long totalCount = 0;
		public static void CCount (string name, long count)
		{
			totalCount += count;
			LogSystem.LogFormat ("total count is {0}, {1} count is {2}", new object[] {
				totalCount,
				name,
				count
			});
		}

		public void AddData(string tableName){
			tableNeedtoLoad.Add (tableName);
		}

		public void StartLoadResourceScriptObjects (Action completeCallback)
		{
			this.completeCallback = completeCallback;
			StartCoroutine (LoadResourceScriptObjects ());
		}

		public IEnumerator LoadResourceScriptObjects ()
		{

			// Slots fill in completion order through the index shared by every callback, not by
			// table position. A table whose Init throws is logged and its slot stays unmarked, so
			// completion then does not fire.
			bool[] loadStatus = new bool[tableNeedtoLoad.Count];


			int index = 0;
			for (int i = 0; i < tableNeedtoLoad.Count; ++i) {
				var strPath = UtilTools.StringBuilder ("Tables/", tableNeedtoLoad [i]);
				ResourceManager.LoadRes (strPath, (args) => {
					try{
							TemplateData templateData = (TemplateData)args [0];
							var name = templateData.name;
							CacheObjects.PushForeverCache (name, templateData);
							var t = templateData.GetType ();
							if (!TemplateManager.TemplateDataDic.ContainsKey (t)) {
								TemplateManager.TemplateDataDic.Add (t, templateData);
							}
							templateData.Init ();
							loadStatus[index] = true;
							OnStringFileLoaded (index++, loadStatus);
					}catch(Exception e){

						LogSystem.LogErrorFormat ("Init template error! path:{0}, exception is : \n {1} ", strPath, e.ToString());
					}

						
					});
				// Yields a frame after issuing the loads for i = 0, 10, 20 and so on.
				if (i % 10 == 0) {
					yield return null;
				}
			}
		}

		private void OnStringFileLoaded (int iTotal, bool[] args)
		{
			int iCount = 0;

			for (int i = 0; i < args.Length; i++) {
				if (args [i])
					iCount += 1;
			}

			if (iCount == args.Length) {
				if (this.completeCallback != null)
					this.completeCallback ();
			}
		}
	}
}
