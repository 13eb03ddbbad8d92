// Stand-in for the game's server: userHandler (src/LoginService.cs). Parameters: method, userCode,
// userNick, roleId, birthday, fs, dressCodes, motto, face, changeScene, channel.
// m1 registers, m2 logs in (Success:false = unknown account), m4 edits the profile, m5 sets the
// face, m6 logout and m7 heartbeat only mark the player as seen.

namespace GameServer
{
    public static class UserHandler
    {
        public static Reply Handle(GameState s, Request r)
        {
            switch (r.Method)
            {
                case 1:
                    if (r.P(1) == "" || r.P(2) == "")
                    {
                        return Request.Fail("账号或昵称为空");
                    }
                    if (s.FindByCode(r.P(1)) != null)
                    {
                        return Request.Fail("账号已注册");
                    }
                    return Login(s, s.Register(r.P(1), r.P(2), r.I(3), r.P(4), r.P(5), r.Json<string>(6), r.P(10)));
                case 2:
                    PlayerData known = s.FindByCode(r.P(1));
                    return known == null ? Request.Fail("用户不存在") : Login(s, known);
                case 4:
                    r.Caller.Player.NickName = r.P(2);
                    r.Caller.Player.PlayerName = r.P(2);
                    r.Caller.Player.Birthday = r.P(4);
                    r.Caller.Player.Motto = r.P(7);
                    return Request.Ok();
                case 5:
                    r.Caller.Player.SmallFace = r.P(8);
                    r.Caller.Player.BigFace = r.P(8);
                    return Request.Ok();
                case 6:
                case 7:
                    return Request.Ok();
            }
            return r.Unknown();
        }

        private static Reply Login(GameState s, PlayerData data)
        {
            data.LastSeen = s.Now;
            return Request.Ok(s.Info(data, data, s.HouseBuilds(data)));
        }
    }
}
