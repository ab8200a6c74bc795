/*
 * Keeps a static table for each U,V type pair that maps integer message types to observer lists.
 * addObserver adds a handler without duplicates, removeObserver takes one out, and post calls
 * every observer of a type with both parameters. Each closed generic type has its own table, so a
 * handler registered for one U,V pair never receives posts sent for another.
 */
using UnityEngine;
using System.Collections.Generic;


namespace Prime31.MessageKitLite
{
	public static class MessageKitLite<U,V>
	{
		static Dictionary<int,List<MessageReceiver<U,V>>> _messageTable = new Dictionary<int,List<MessageReceiver<U,V>>>();

		public static void addObserver( int messageType, MessageReceiver<U,V> handler )
		{
			List<MessageReceiver<U,V>> observerList = null;
			
			if( !_messageTable.TryGetValue( messageType, out observerList ) )
			{
				observerList = new List<MessageReceiver<U,V>>();
				_messageTable.Add( messageType, observerList );
			}
			
			if( !observerList.Contains( handler ) )
				_messageTable[messageType].Add( handler );
		}


		public static void removeObserver( int messageType, MessageReceiver<U,V> handler )
		{
			List<MessageReceiver<U,V>> observerList = null;
			
			if( _messageTable.TryGetValue( messageType, out observerList ) )
			{
				if( observerList.Contains( handler ) )
					observerList.Remove( handler );
			}
		}
		
		
		public static void post( int messageType, U firstParam, V secondParam )
		{
			List<MessageReceiver<U,V>> observerList = null;
			
			// small optimization to not check ContainsKey and save a few CPU cycles. this is the only hot spot of MessageKit
			var foundHandler = _messageTable.TryGetValue( messageType, out observerList );
			
			if( foundHandler )
			{
				// Walks the list from the end, so an observer that removes itself during its
				// callback does not cause the observers still to be called to be skipped.
				for( int i = observerList.Count - 1; i >= 0; --i )
				{
					observerList[i].onMessageReceived( messageType, firstParam, secondParam );
				}
			}
		}
		
		/// <summary>
		/// Drops all observers for one type; a type that was never registered is ignored.
		/// </summary>
		public static void clearMessageTable(int messageType)
		{
			if( _messageTable.ContainsKey( messageType ) )
				_messageTable.Remove( messageType );
		}
		
		public static void clearMessageTable()
		{
			_messageTable.Clear();
		}

	}
}
