/*
 * Gives prev and next links of T for doubly linked chaining.
 */
using UnityEngine;

public interface IEZLinkedListItem<T>
{
	T prev {get;set;}
	T next {get;set;}	
}
