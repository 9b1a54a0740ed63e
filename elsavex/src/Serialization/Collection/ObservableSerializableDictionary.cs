/*
 * Dictionary that raises PropertyChanged, using the key's ToString text as the name, for indexer
 * writes, Add, Remove and Clear. These members hide the base ones, so changes made through a
 * base-typed reference raise nothing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace elsavex.Serialization.Collection {
	public class ObservableSerializableDictionary<TKey,TValue> : SerializableDictionary<TKey, TValue>, INotifyPropertyChanged {
		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void OnPropertyChanged(string propertyName) {
			if(PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}

		protected bool SetElement(TKey key, TValue value) {
			TValue oldValue;
			// Writing a value equal to the stored one returns false and raises nothing.
			if(base.TryGetValue(key, out oldValue) && EqualityComparer<TValue>.Default.Equals(oldValue, value)) return false;
			base[key] = value;

			OnPropertyChanged(key.ToString());

			return true;
		}

		public new TValue this[TKey key] {
			get { return base[key]; }
			set { SetElement(key, value); }
		}

		public new void Add(TKey key, TValue value) {
			base.Add(key, value);

			OnPropertyChanged(key.ToString());
		}

		public new bool Remove(TKey key) {
			bool retVal = base.Remove(key);

			OnPropertyChanged(key.ToString());

			return retVal;
		}

		public new void Clear() {
			// The keys are copied first so each cleared key can still be announced.
			var keys = new List<TKey>(base.Keys);
			base.Clear();

			foreach(TKey key in keys) OnPropertyChanged(key.ToString());
		}
	}
}
