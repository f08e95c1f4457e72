// What the server stand-in keeps in memory: accounts and their teams. Each group of services adds the
// fields it needs to these partial classes in its own file.
using System.Collections.Generic;

static partial class Data
{
	public static readonly object all = new object();
	public static List<Account> accounts = new List<Account>();
	public static List<Team> teams = new List<Team>();
}

partial class Account
{
}

partial class Team
{
}
