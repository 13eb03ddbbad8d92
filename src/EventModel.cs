/// <summary>
/// Event record: id, code, room id, type and an int completion flag.
/// </summary>
public class EventModel
{
	public int EventId;
	public string EventCode;
	public int RoomId;
	public int EventType;
	public int IsComplete;
}
