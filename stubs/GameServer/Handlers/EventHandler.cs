// Stand-in for the game's server: eventHandler (src/EventService.cs). Parameters: method, roomId,
// eventId. Each day a room has one event (EventType 1) for each McCode among the owner's placed
// builds; m1 lists the open ones, m2 collects one for 10 gold (Body = the gold added).
using System.Linq;

namespace GameServer
{
    public static class EventHandler
    {
        public const int Gold = 10;

        public static Reply Handle(GameState s, Request r)
        {
            PlayerData owner = s.Find(r.I(1));
            if (owner == null)
            {
                return Request.Fail("房间不存在");
            }
            int room = owner.Player.PlayerId;
            switch (r.Method)
            {
                case 1:
                    s.Events.RemoveAll(e => e.RoomId == room && e.Day != s.Now.Date);
                    foreach (string mc in owner.Builds.Where(b => b.BuildFlag == 1 && !string.IsNullOrEmpty(b.McCode)).Select(b => b.McCode).Distinct())
                    {
                        if (!s.Events.Any(e => e.RoomId == room && e.EventCode == mc))
                        {
                            s.Events.Add(new RoomEvent { EventId = s.NextId(), EventCode = mc, RoomId = room, Day = s.Now.Date });
                        }
                    }
                    return Request.Ok(s.Events.Where(e => e.RoomId == room && e.IsComplete == 0).Cast<EventModel>().ToList());
                case 2:
                    RoomEvent done = s.Events.FirstOrDefault(e => e.RoomId == room && e.EventId == r.I(2) && e.IsComplete == 0);
                    if (done == null)
                    {
                        return Request.Fail("事件已完成");
                    }
                    done.IsComplete = 1;
                    if (room == r.Caller.Player.PlayerId)
                    {
                        // A house action done at home, counted by its code for tasks and achievements (TaskHandler.Conditions).
                        string key = "eventhandler_2_" + done.EventCode.ToLowerInvariant();
                        r.Caller.Counts[key] = s.Count(r.Caller, key) + 1;
                    }
                    r.Caller.Player.PlayerGold += Gold;
                    return Request.Ok(Gold);
            }
            return r.Unknown();
        }
    }
}
