using UnityEngine;

/// <summary>
/// The dictionary: every line of the word list, as written, in a letter tree of Nodes. Lines are
/// matched exactly, so only lower-case words can be spelled.
/// </summary>
public class WordManager : Singleton<WordManager> {
	public TextAsset wordList;
	Node root = new Node(Node.Root);

	public class SpelledWord {
		public string word;
		public int score;
		public SpecialWordDefinition specialWord;

		/// <summary>
		/// The score is the sum of the letters' point values times the word's length.
		/// </summary>
		public SpelledWord(string word, int letterPoints) {
			this.word = word.ToLower();
			score = letterPoints * word.Length;
			specialWord = Singleton<SpecialWordManager>.Instance.GetSpecialWordDefinition(this.word, true);
		}

		public float DamageMultiplier() {
			if (specialWord == null) {
				return 1;
			}
			return Singleton<SpecialWordManager>.Instance.DamageBonus(specialWord.effectType);
		}
	}

	protected override void Awake() {
		base.Awake();
		foreach (string line in wordList.text.Split('\n')) {
			string word = line.Trim();
			if (word.Length == 0) {
				continue;
			}
			Node node = root;
			foreach (char letter in word) {
				node = node.AddChild(letter);
			}
			node.AddChild(Node.Eow);
		}
	}

	public bool IsWord(string word) {
		Node node = root;
		foreach (char letter in word) {
			if (node.Children == null || !node.ContainsKey(letter)) {
				return false;
			}
			node = node[letter];
		}
		return node.Children != null && node.ContainsKey(Node.Eow);
	}
}
