namespace Prime31.MessageKitLite
{
	public interface MessageReceiver<U>
	{
		void onMessageReceived( int messageType, U param );
	}


	public interface MessageReceiver<U,V>
	{
		void onMessageReceived( int messageType, U firstParam, V secondParam );
	}
}
