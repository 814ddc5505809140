/*
 * Shows the last run's jump count as the score and hands the name and score to the leaderboard
 * once. Score holds one entry and formats it as name:score.
 */
using UnityEngine;
using UnityEngine.UI;

public class SubmmitScore : MonoBehaviour {

	public GameObject lbManager;
	public GameObject NameInput;
	public GameObject ScoreInput;
	private bool canSubmit = true;

	void Start () {
		int initScore = Counter.jump_count;
		Debug.Log(initScore);
		ScoreInput.GetComponent<Text>().text = initScore.ToString();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	public void doSubmit() {
		string name = NameInput.GetComponent<Text>().text;
		int score = int.Parse(ScoreInput.GetComponent<Text>().text);
		// '|' and ':' separate entries and fields in the leaderboard text, so names containing
		// them are refused.
		if(name.Contains("|") || name.Contains(":")) {
			NameInput.GetComponent<Text>().text = "invalid name";
			return;
		}
		// Only the first accepted submission reaches the leaderboard.
		if(canSubmit){
			canSubmit = false;
			lbManager.GetComponent<UpdateLeaderboard>().setNewPlayer(name, score);
		}
	}
}

public class Score : System.IComparable<Score> {
	public string name;
	public int score;
	public Score(string n, int s) {
		name = n;
		score = s;
	}
	public int CompareTo(Score other) {
		if (other == null) {
			return 0;
		}
		// Higher scores sort first: this 8 against other 5 gives -3, so this comes earlier.
		return (other.score - this.score);
	}
	public override string ToString() {
			return name + ":" + score.ToString();
	}
}
