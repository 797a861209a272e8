/*
 * Typed list of IndexedColor entries built on CollectionBase, plus a public Mode field holding a
 * gradient fill direction. GetEntry and SetItemAt check the index first and throw
 * ArgumentOutOfRangeException outside 0 to Count-1.
 */
using System;
using System.Collections;
using System.Reflection;
using EvreRex.MessageBox;

[DefaultMember("Item")]
internal sealed class ItemCollection :CollectionBase {
	public EvreRex.MessageBox.GradientFillDirection Mode;

	public int Add(IndexedColor value) { return List.Add(value); }
	public int IndexOf(IndexedColor value) { return List.IndexOf(value); }
	public void Insert(int index,IndexedColor value) { List.Insert(index,value); }
	/// <summary>
	/// Removes the first matching entry; CollectionBase throws ArgumentException when the value is
	/// absent.
	/// </summary>
	public void Remove(IndexedColor value) { List.Remove(value); }
	public Boolean Contains(IndexedColor value) { return List.Contains(value); }

	public IndexedColor GetEntry(int index) 
	{
		if((index>=0)&&(index<List.Count))
			return (IndexedColor) List[index];
		else
			throw new ArgumentOutOfRangeException();
	}
	public void SetItemAt(int index,IndexedColor value)
	{
		if((index>=0)&&(index<List.Count))
			List[index]=value;
		else
			throw new ArgumentOutOfRangeException();
	}
}
