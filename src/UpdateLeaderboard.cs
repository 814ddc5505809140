/*
 * Builds a ten-row leaderboard of name and score texts, fills it from a server on start, and
 * inserts new results. Rows are cloned from sampleText under myCanva. The download and each
 * insertion read and write those texts. Each insertion joins the whole board as name:score entries
 * separated by '|' and sends it back with a GET request.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class UpdateLeaderboard : MonoBehaviour {

	public GameObject sampleText;
	public GameObject myCanva;
	private float interval;
	private List<GameObject> playerNameList = new List<GameObject>();
	private List<GameObject> playerScoreList = new List<GameObject>(); 
	private float topY = 71f;
	private float bottomY = -160f;
	private int playerNum = 10;
	private bool has_print = false;
	private string ld_info = "";
	public string addr = "203.0.113.10:5000";

	void Start () {
		// Row spacing is (-160 - 71) / 10 = -23.1, so each row sits 23.1 units below the previous
		// one.
		interval = (bottomY - topY) / playerNum;
		for(int i = 0 ; i < playerNum ; i++) {
			GameObject newText = Instantiate(sampleText, myCanva.transform);
			newText.transform.position = new Vector3(newText.transform.position.x, i*interval + newText.transform.position.y, 0f) ;
			newText.GetComponent<Text>().text = "Player" + (i+1).ToString();
			playerNameList.Add(newText);
		}
		for(int i = 0 ; i < playerNum ; i++) {
			GameObject newText = Instantiate(sampleText, myCanva.transform);
			// The score column is the name column shifted 142 units right.
			newText.transform.position = new Vector3(newText.transform.position.x + 142f, i*interval + newText.transform.position.y, 0f) ;
			newText.GetComponent<Text>().text = "0";
			playerScoreList.Add(newText);
		}
		downloadInfo();
	}
	private void setIPlayerName(int i, string name) {
		playerNameList[i].GetComponent<Text>().text = name;
	}
	private void setIPlayerScore(int i, int score) {
		playerScoreList[i].GetComponent<Text>().text = score.ToString();
	}
	public bool setNewPlayer(string name, int score) {
		for(int i = 0 ; i < playerNum ; i++) {
			// Inserts before the first row with a higher score, or the first row still showing 0,
			// so lower scores rank first. If no row qualifies, nothing changes and false is
			// returned.
			if(score < int.Parse(playerScoreList[i].GetComponent<Text>().text) || playerScoreList[i].GetComponent<Text>().text == "0") {
				// From the bottom up to i+1, each row copies the row above it, which drops the
				// last entry.
				for(int j = playerNum-1 ; j > i ; j--) {
					setIPlayerName(j, playerNameList[j-1].GetComponent<Text>().text);
					setIPlayerScore(j, int.Parse(playerScoreList[j-1].GetComponent<Text>().text));
				}
				setIPlayerName(i, name);
				setIPlayerScore(i, score);
				uploadInfo();
				return true;
			}
		}
		return false;
	}
	private void uploadInfo() {
		string board = "";
		for(int i=0;i<playerNum ;i++) {
			string nm = playerNameList[i].GetComponent<Text>().text;
			int sc = int.Parse(playerScoreList[i].GetComponent<Text>().text);
			board = board + new Score(nm, sc).ToString() + "|";
		}
		// Drops the trailing '|'.
		board = board.Substring(0, board.Length - 1); 
		// The board is escaped into the URL path because it holds ':' and '|'.
		StartCoroutine(SendGet("http://" + addr + "/upload/"+Uri.EscapeDataString(board)));
	}
	private void downloadInfo() {
		StartCoroutine(_downloadInfo("http://" + addr + "/getinfo"));
	}
	private IEnumerator _downloadInfo(string _url) {
		WWW getData = new WWW(_url);
		// The coroutine waits here for the response; on error it only logs, and the default rows
		// stay.
		yield return getData;
		if(getData.error != null)
		{	
			Debug.Log(getData.error);
		}
		else{
				int idx = 0;
				foreach (string entry in getData.text.Split('|')) {
					string[] pair = entry.Split(':');
					// Entries without a ':', such as those from an empty response, are skipped and
					// use no row.
					if(pair.Length < 2) continue;
					string nm = pair[0];
					int sc = int.Parse(pair[1]);
					setIPlayerName(idx, nm);
					setIPlayerScore(idx, sc);
					idx++;
				}
		}
	}

	// Update is called once per frame
	void Update () {
	}
	IEnumerator SendGet(string _url)
	{
		WWW getData = new WWW(_url);
		yield return getData;
		if(getData.error != null)
		{	
			Debug.Log(getData.error);
		}
		else{
			Debug.Log(getData.text);
		}
	}



}
