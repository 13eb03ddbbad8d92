/*
 * Server list reply; Login.WaitForBanshu reads only BanshuServer from it.
 */
using System;
using System.Collections.Generic;

public class ServerModel
{
	public string Version
	{
		get;
		set;
	}

	public List<ServerInfo> Servers
	{
		get;
		set;
	}

	public ServerInfo BanshuServer
	{
		get;
		set;
	}
}
