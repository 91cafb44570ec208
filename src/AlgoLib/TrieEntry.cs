#region Using Directives

using System;

#endregion

namespace AlgoLib
{
	/// <summary>
	/// Class represents entry from Trie
	/// </summary>
	/// <typeparam name="TValue">Type of an entry's value</typeparam>
	public struct TrieEntry<TValue>
	{
		public string Key
		{
			get;
			private set;
		}

		public TValue Value
		{
			get;
			private set;
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="TrieEntry"/> class.
		/// </summary>
		/// <param name="key">The key.</param>
		/// <param name="value">The value.</param>
		public TrieEntry(string key,  TValue value) : this()
		{
			// : this() zeroes the backing fields first; without it the compiler rejects assigning
			// auto-properties inside a struct constructor.
			this.Key = key;
			this.Value = value;
		}

		/// <summary>
		/// Returns a <see cref="System.String"/> that represents this instance.
		/// </summary>
		/// <returns>
		/// A <see cref="System.String"/> that represents this instance.
		/// </returns>
		public override string ToString()
		{
			// Key "ab" with Value 3 gives "[ab, 3]"; a null key or value prints as empty text.
			return String.Format("[{0}, {1}]", Key, Value);
		}
	}
}
