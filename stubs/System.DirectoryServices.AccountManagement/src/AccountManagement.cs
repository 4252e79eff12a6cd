// Stand-in for .NET's System.DirectoryServices.AccountManagement (not in Mono; the served package runs
// on Windows only): the machine's local users and groups, only the members the security library (048)
// calls. The machine store is one file, PROXY_ACCOUNTS or /usr/share/proxy/accounts/machine.txt, made
// with the built-in group "Users" (S-1-5-32-545) and a machine SID of its own; an account's SID is the
// machine SID and its relative id (from 1000). Passwords are kept as salted PBKDF2 hashes. There is no
// domain here: a domain context can't reach its server.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Principal;

namespace System.DirectoryServices.AccountManagement
{
    /// <summary>
    /// The name argument is ignored, so every machine context opens the one local store; in the
    /// library it names the machine or domain to reach.
    /// </summary>
    public enum ContextType
    {
        Machine,
        Domain,
    }

    public enum IdentityType
    {
        SamAccountName,
        Name,
        Sid,
    }

    public class PrincipalServerDownException : Exception
    {
        public PrincipalServerDownException(string message) : base(message)
        {
        }
    }

    public class PrincipalContext : IDisposable
    {
        public PrincipalContext(ContextType contextType) : this(contextType, null)
        {
        }

        public PrincipalContext(ContextType contextType, string name)
        {
            if (contextType != ContextType.Machine)
            {
                // Any non-machine context throws here, even where a domain could be reached; the
                // library connects to the domain controller when it can.
                throw new PrincipalServerDownException("The server could not be contacted.");
            }
        }

        public void Dispose()
        {
        }
    }

    public abstract class Principal : IDisposable
    {
        internal string Kind;
        internal string Password = string.Empty;
        internal List<string> MemberSids = new List<string>();

        public string Name { get; set; }
        public string SamAccountName { get; set; }
        public string DisplayName { get; set; }
        public string Description { get; set; }
        public SecurityIdentifier Sid { get; internal set; }

        /// <summary>Stores the principal, a new one under the next relative id.</summary>
        public void Save()
        {
            Store.Update(this);
        }

        public void Dispose()
        {
        }

        internal bool Matches(IdentityType? type, string value)
        {
            bool Is(string field) => string.Equals(field, value, StringComparison.OrdinalIgnoreCase);
            switch (type)
            {
                case IdentityType.Sid: return Sid != null && Is(Sid.Value);
                case IdentityType.Name: return Is(Name);
                case IdentityType.SamAccountName: return Is(SamAccountName);
                default: return (Sid != null && Is(Sid.Value)) || Is(Name) || Is(SamAccountName);
            }
        }
    }

    public class UserPrincipal : Principal
    {
        internal UserPrincipal()
        {
            Kind = "user";
        }

        public UserPrincipal(PrincipalContext context, string samAccountName, string password, bool enabled) : this()
        {
            SamAccountName = samAccountName;
            Name = samAccountName;
            Enabled = enabled;
            SetPassword(password);
        }

        public bool? Enabled { get; set; }

        /// <summary>
        /// Any password is accepted here: no password policy is checked. The library throws
        /// PasswordException when the store rejects a password.
        /// </summary>
        public void SetPassword(string newPassword)
        {
            var salt = new byte[16];
            using (var random = RandomNumberGenerator.Create())
            {
                random.GetBytes(salt);
            }
            using (var hash = new Rfc2898DeriveBytes(newPassword ?? string.Empty, salt, 10000))
            {
                Password = Convert.ToBase64String(salt) + ":" + Convert.ToBase64String(hash.GetBytes(32));
            }
            if (Sid != null)
            {
                // Once the user is stored, this writes every pending change to the principal, not
                // only the password. The library sets only the password at once for a stored
                // principal.
                Save();
            }
        }

        public static UserPrincipal FindByIdentity(PrincipalContext context, string identityValue)
        {
            // The first principal of any kind that matches is taken, and a group that matches
            // first makes this return null even if a user also matches. The library searches users
            // only and throws MultipleMatchesException when several match.
            return Store.Find(null, identityValue) as UserPrincipal;
        }

        public static UserPrincipal FindByIdentity(PrincipalContext context, IdentityType identityType, string identityValue)
        {
            return Store.Find(identityType, identityValue) as UserPrincipal;
        }
    }

    public class GroupPrincipal : Principal
    {
        internal GroupPrincipal()
        {
            Kind = "group";
        }

        public GroupPrincipal(PrincipalContext context) : this()
        {
        }

        public PrincipalCollection Members { get { return new PrincipalCollection(this); } }

        public static GroupPrincipal FindByIdentity(PrincipalContext context, IdentityType identityType, string identityValue)
        {
            return Store.Find(identityType, identityValue) as GroupPrincipal;
        }
    }

    /// <summary>A group's members, as its own copy holds them until the group is saved.</summary>
    public class PrincipalCollection : IEnumerable<Principal>
    {
        private readonly GroupPrincipal m_Group;

        internal PrincipalCollection(GroupPrincipal group)
        {
            m_Group = group;
        }

        public bool Contains(Principal principal)
        {
            return principal.Sid != null && m_Group.MemberSids.Contains(principal.Sid.Value);
        }

        public void Add(Principal principal)
        {
            if (!Contains(principal))
            {
                m_Group.MemberSids.Add(principal.Sid.Value);
            }
        }

        public IEnumerator<Principal> GetEnumerator()
        {
            return m_Group.MemberSids.Select(sid => Store.Find(IdentityType.Sid, sid)).Where(p => p != null).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// The machine store: a first line "machine" and the machine SID, then one tab-separated line a
    /// principal: kind, SID, account name, name, display name, description, enabled, password, members.
    /// </summary>
    internal static class Store
    {
        private static readonly object s_Lock = new object();

        private static string Path
        {
            get { return Environment.GetEnvironmentVariable("PROXY_ACCOUNTS") ?? "/usr/share/proxy/accounts/machine.txt"; }
        }

        public static Principal Find(IdentityType? type, string value)
        {
            lock (s_Lock)
            {
                return Read(out _).FirstOrDefault(p => p.Matches(type, value));
            }
        }

        public static void Update(Principal principal)
        {
            lock (s_Lock)
            {
                string machineSid;
                List<Principal> all = Read(out machineSid);
                if (principal.Sid == null)
                {
                    int rid = all.Select(p => p.Sid.Value).Where(s => s.StartsWith(machineSid + "-"))
                        .Select(s => int.Parse(s.Substring(machineSid.Length + 1))).DefaultIfEmpty(999).Max() + 1;
                    principal.Sid = new SecurityIdentifier(machineSid + "-" + rid);
                }
                all.RemoveAll(p => p.Sid.Value == principal.Sid.Value);
                all.Add(principal);
                Write(machineSid, all);
            }
        }

        private static List<Principal> Read(out string machineSid)
        {
            if (!File.Exists(Path))
            {
                var random = new Random();
                machineSid = string.Format("S-1-5-21-{0}-{1}-{2}", random.Next(), random.Next(), random.Next());
                var users = new GroupPrincipal { Name = "Users", SamAccountName = "Users", Sid = new SecurityIdentifier("S-1-5-32-545") };
                Directory.CreateDirectory(System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(Path)));
                Write(machineSid, new List<Principal> { users });
            }
            string[] lines = File.ReadAllLines(Path);
            machineSid = lines[0].Split('\t')[1];
            var principals = new List<Principal>();
            foreach (string[] f in lines.Skip(1).Select(l => l.Split('\t')))
            {
                Principal p = f[0] == "user" ? (Principal)new UserPrincipal { Enabled = f[6] == "1" } : new GroupPrincipal();
                p.Sid = new SecurityIdentifier(f[1]);
                p.SamAccountName = f[2];
                p.Name = f[3];
                p.DisplayName = f[4].Length == 0 ? null : f[4];
                p.Description = f[5].Length == 0 ? null : f[5];
                p.Password = f[7];
                p.MemberSids = f[8].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
                principals.Add(p);
            }
            return principals;
        }

        private static void Write(string machineSid, List<Principal> principals)
        {
            string Field(string value) => (value ?? string.Empty).Replace('\t', ' ').Replace('\n', ' ').Replace('\r', ' ');
            File.WriteAllLines(Path, new[] { "machine\t" + machineSid }.Concat(principals.Select(p => string.Join("\t", p.Kind, p.Sid.Value,
                Field(p.SamAccountName), Field(p.Name), Field(p.DisplayName), Field(p.Description), (p as UserPrincipal)?.Enabled == true ? "1" : "0",
                p.Password, string.Join(",", p.MemberSids)))));
        }
    }
}
