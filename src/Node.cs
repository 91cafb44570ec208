/*
 * Represents one node of a character trie. Each node holds a letter and a map from the next letter
 * to its child node, and AddChild creates that map the first time a child is added. The
 * end-of-word marker is stored as a key mapped to null rather than to a node, so ContainsKey, not
 * the indexer, tells whether a word ends here.
 */
using System.Collections;
using System.Collections.Specialized;

public class Node {
    public const char Eow = '$';
    public const char Break = '>';
    public const char Root = ' ';

    public Node() {
    }

    public Node(char letter) {
        Letter = letter;
    }

    public char Letter { get; set; }

    public HybridDictionary Children { get; private set; }

    public Node this[char index] {
        get { return (Node) Children[index]; }
    }

    public ICollection Keys {
        get { return Children.Keys; }
    }

    public bool ContainsKey(char key) {
        return Children.Contains(key);
    }

    public Node AddChild(char letter) {
        if(Children == null) {
            Children = new HybridDictionary();
        }

        if(!Children.Contains(letter)) {
            // An end-of-word key gets no node, so the caller receives null and the key alone marks
            // the word's end.
            Node result = letter == Eow ? null : new Node(letter);
            Children.Add(letter, result);
            return result;
        } else {
            return (Node) Children[letter];
        }
    }

    /// <summary>
    /// If the letter already exists, the first child is kept and returned and the passed node is
    /// ignored.
    /// </summary>
    public Node AddChild(char letter, Node node) {
        if(Children == null) {
            Children = new HybridDictionary();
        }

        if(!Children.Contains(letter)) {
            Children.Add(letter, node);
            return node;
        } else {
            return (Node) Children[letter];
        }
    }

    public override string ToString() {
        return Letter.ToString();
    }
}
