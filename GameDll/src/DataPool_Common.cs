/*
 * Defines wire-format records for a packet stream. Each class has a Serialize that writes its
 * fields into a GaldevioPacket and a Deserialize that reads them back in the same order. List
 * fields go out as a uint count followed by their entries. Nested types handle their own data:
 * stKFFormationData writes each stKFFighter and then its A_StQLInfo, stKFLookPlayerData writes
 * OnePartner entries, and topChargeRankShow writes OneReward entries. Reading is positional, so
 * both sides must agree on every field's order and read type, and Deserialize should run once on a
 * fresh instance because it appends to lists.
 */
using System.Collections.Generic;

    /// <summary>
    /// A flat record of ten fields with no lists. Both methods walk the fields in declaration
    /// order, so a new field must go at the same position in Serialize and in Deserialize.
    /// </summary>
    class stKFArenaItem
    {
        internal string playerId;
        internal string name;
        internal uint gsid;
        internal string servername;
        internal uint level;
        internal uint rank;
        internal uint zdl;
        internal uint icon;
        internal uint model;
        /// <summary>
        /// Here color is a uint, but stKFArenaSortItem and several other records keep it as a byte.
        /// Copying between them needs an explicit conversion, and a value above 255 does not fit
        /// the byte form.
        /// </summary>
        internal uint color;

        /// <summary>
        /// C# picks each Write overload from the field's static type. Changing a field's type, say
        /// from uint to byte, changes what is written, and the matching Read call in Deserialize
        /// must change with it.
        /// </summary>
        internal void Serialize(GaldevioPacket w)
        {
            w.Write(playerId);
            w.Write(name);
            w.Write(gsid);
            w.Write(servername);
            w.Write(level);
            w.Write(rank);
            w.Write(zdl);
            w.Write(icon);
            w.Write(model);
            w.Write(color);
        }

        internal void Deserialize(GaldevioPacket r)
        {
            // The reads are positional. A read of the wrong type, or one read out of order, shifts
            // every field after it.
            playerId = r.ReadString();
            name = r.ReadString();
            gsid = r.ReadUInt();
            servername = r.ReadString();
            level = r.ReadUInt();
            rank = r.ReadUInt();
            zdl = r.ReadUInt();
            icon = r.ReadUInt();
            model = r.ReadUInt();
            color = r.ReadUInt();
        }
    }

    /// <summary>
    /// Rank leads this record on the wire, and color and vip are bytes. So although it shares
    /// several fields with stKFArenaItem, the two arena records cannot be read in place of each
    /// other.
    /// </summary>
    class stKFArenaSortItem
    {
        internal uint rank;
        internal string playerId;
        internal string name;
        internal uint icon;
        internal byte color;
        internal uint gsid;
        internal string servername;
        internal uint zdl;
        internal byte vip;

        internal void Serialize(GaldevioPacket w)
        {
            w.Write(rank);
            w.Write(playerId);
            w.Write(name);
            w.Write(icon);
            w.Write(color);
            w.Write(gsid);
            w.Write(servername);
            w.Write(zdl);
            w.Write(vip);
        }

        internal void Deserialize(GaldevioPacket r)
        {
            rank = r.ReadUInt();
            playerId = r.ReadString();
            name = r.ReadString();
            icon = r.ReadUInt();
            color = r.ReadByte();
            gsid = r.ReadUInt();
            servername = r.ReadString();
            zdl = r.ReadUInt();
            vip = r.ReadByte();
        }
    }

    /// <summary>
    /// The largest record. It holds a name and type, then two uint lists, each sent as a count
    /// followed by its entries, then a long fixed run of byte, uint and double stats.
    /// </summary>
    class stKFFighter
    {
        internal string name;
        internal byte fightertype;
        internal uint composeid;
        /// <summary>
        /// Both lists are created with the object, so Serialize can take Count without a null
        /// check. An empty list writes only a count of 0.
        /// </summary>
        internal List<uint> skill = new List<uint>();
        internal List<uint> compose = new List<uint>();
        internal uint pos;
        internal byte camp;
        internal byte tmlevel;
        internal uint defineid;
        internal byte quality;

        /// <summary>
        /// The stats from here on are doubles, except that maxanger, anger, addanger, occupation,
        /// tplevel and jxlevel are bytes and updressid is a uint. The byte ones are read back with
        /// ReadByte, so they hold only 0 to 255.
        /// </summary>
        internal double maxhp;
        internal double hp;
        internal byte maxanger;
        internal byte anger;
        internal double atk;
        internal double def;
        internal double mdef;
        internal double hit;
        internal double dodge;
        internal double crichance;
        internal double anticrichance;
        internal double damadd;
        internal double damsub;
        internal double hurtadd;
        internal double hurtsub;
        internal double damaddshan;
        internal double damadde;
        internal double damaddzhongli;
        internal double damaddshou;
        internal byte addanger;
        internal byte occupation;
        internal byte tplevel;
        internal byte jxlevel;
        internal uint updressid;
        internal double pvpdamadd;
        internal double pvpdamsub;
        internal double tmdamadd;

        internal double attackrecoverhpr;
        internal double attackrecoverhpv;
        internal double shieldr;
        internal double shieldv;
        internal double reboundattackr;
        internal double reboundattackv;
        internal double destroydefr;
        internal double destroydefv;
        internal double passiveinvincibler;
        internal double passivehitr;

        internal void Serialize(GaldevioPacket w)
        {
            w.Write(name);
            w.Write(fightertype);
            w.Write(composeid);
            // The count is cast to uint and written before the entries. For skill = [101, 102] the
            // stream gets 2, 101, 102, and Deserialize reads 2 and then loops twice.
            w.Write((uint)skill.Count);
            foreach (uint x in skill)
            {
                uint y = x;
                w.Write(y);
            }
            // Compose has its own count, so either list can be empty whatever the other holds.
            w.Write((uint)compose.Count);
            foreach (uint x in compose)
            {
                uint y = x;
                w.Write(y);
            }
            // Pos and the fields after it follow both lists. If a count disagreed with the entries
            // behind it, Deserialize would read pos from inside the list data.
            w.Write(pos);
            w.Write(camp);
            w.Write(tmlevel);
            w.Write(defineid);
            w.Write(quality);

            w.Write(maxhp);
            w.Write(hp);
            w.Write(maxanger);
            w.Write(anger);
            w.Write(atk);
            w.Write(def);
            w.Write(mdef);
            w.Write(hit);
            w.Write(dodge);
            w.Write(crichance);
            w.Write(anticrichance);
            w.Write(damadd);
            w.Write(damsub);
            w.Write(hurtadd);
            w.Write(hurtsub);
            w.Write(damaddshan);
            w.Write(damadde);
            w.Write(damaddzhongli);
            w.Write(damaddshou);
            w.Write(addanger);
            w.Write(occupation);
            w.Write(tplevel);
            w.Write(jxlevel);
            w.Write(updressid);
            w.Write(pvpdamadd);
            w.Write(pvpdamsub);
            w.Write(tmdamadd);

            // Ten doubles close the record and are read in the same order at the end of
            // Deserialize. Any new stat has to be added at matching positions in both methods.
            w.Write(attackrecoverhpr);
            w.Write(attackrecoverhpv);
            w.Write(shieldr);
            w.Write(shieldv);
            w.Write(reboundattackr);
            w.Write(reboundattackv);
            w.Write(destroydefr);
            w.Write(destroydefv);
            w.Write(passiveinvincibler);
            w.Write(passivehitr);
        }

        internal void Deserialize(GaldevioPacket r)
        {
            name = r.ReadString();
            fightertype = r.ReadByte();
            composeid = r.ReadUInt();
            // A count of 0 skips the loop and leaves skill as it was.
            uint skillCount = r.ReadUInt();
            for (uint i = 0; i < skillCount; i++)
            {
                // Add appends, so on an instance that already holds skills the new entries land
                // after the old ones. Deserialize expects a newly built stKFFighter.
                skill.Add(r.ReadUInt());
            }
            uint composeCount = r.ReadUInt();
            for (uint i = 0; i < composeCount; i++)
            {
                compose.Add(r.ReadUInt());
            }
            pos = r.ReadUInt();
            camp = r.ReadByte();
            tmlevel = r.ReadByte();
            defineid = r.ReadUInt();
            quality = r.ReadByte();

            maxhp = r.ReadDouble();
            hp = r.ReadDouble();
            maxanger = r.ReadByte();
            anger = r.ReadByte();
            atk = r.ReadDouble();
            def = r.ReadDouble();
            mdef = r.ReadDouble();
            hit = r.ReadDouble();
            dodge = r.ReadDouble();
            crichance = r.ReadDouble();
            anticrichance = r.ReadDouble();
            damadd = r.ReadDouble();
            damsub = r.ReadDouble();
            hurtadd = r.ReadDouble();
            hurtsub = r.ReadDouble();
            damaddshan = r.ReadDouble();
            damadde = r.ReadDouble();
            damaddzhongli = r.ReadDouble();
            damaddshou = r.ReadDouble();
            addanger = r.ReadByte();
            occupation = r.ReadByte();
            tplevel = r.ReadByte();
            jxlevel = r.ReadByte();
            updressid = r.ReadUInt();
            pvpdamadd = r.ReadDouble();
            pvpdamsub = r.ReadDouble();
            tmdamadd = r.ReadDouble();

            attackrecoverhpr = r.ReadDouble();
            attackrecoverhpv = r.ReadDouble();
            shieldr = r.ReadDouble();
            shieldv = r.ReadDouble();
            reboundattackr = r.ReadDouble();
            reboundattackv = r.ReadDouble();
            destroydefr = r.ReadDouble();
            destroydefv = r.ReadDouble();
            passiveinvincibler = r.ReadDouble();
            passivehitr = r.ReadDouble();
        }
    }

    /// <summary>
    /// Wire order differs from declaration order here. Fighterlist is declared first but written
    /// after zflevel: the header fields go out first, then the fighter count and each full
    /// stKFFighter record, and qlfighter comes last.
    /// </summary>
    class stKFFormationData
    {
        internal List<stKFFighter> fighterlist = new List<stKFFighter>();
        internal string playerId;
        internal string name;
        internal uint icon;
        internal uint zdl;
        internal uint model;
        internal byte color;
        internal uint gsid;
        internal string servername;
        internal uint level;
        internal byte vip;
        internal byte top100;
        internal byte camp;
        internal uint zfid;
        internal uint zflevel;
        /// <summary>
        /// Created with the object so both methods can call into it directly. Deserialize fills
        /// this existing instance rather than replacing it.
        /// </summary>
        internal A_StQLInfo qlfighter = new A_StQLInfo();

        internal void Serialize(GaldevioPacket w)
        {
            w.Write(playerId);
            w.Write(name);
            w.Write(icon);
            w.Write(zdl);
            w.Write(model);
            w.Write(color);
            w.Write(gsid);
            w.Write(servername);
            w.Write(level);
            w.Write(vip);
            w.Write(top100);
            w.Write(camp);
            w.Write(zfid);
            w.Write(zflevel);

            // The count comes before the fighters. Each fighter's length depends on its two lists,
            // so the next fighter starts only where the previous one was fully deserialized.
            w.Write((uint)fighterlist.Count);
            foreach (stKFFighter one in fighterlist)
            {
                one.Serialize(w);
            }
            // Written after the whole fighter list, so its data begins where the last fighter's
            // data ends.
            qlfighter.Serialize(w);
        }

        internal void Deserialize(GaldevioPacket r)
        {
            playerId = r.ReadString();
            name = r.ReadString();
            icon = r.ReadUInt();
            zdl = r.ReadUInt();
            model = r.ReadUInt();
            color = r.ReadByte();
            gsid = r.ReadUInt();
            servername = r.ReadString();
            level = r.ReadUInt();
            vip = r.ReadByte();
            top100 = r.ReadByte();
            camp = r.ReadByte();
            zfid = r.ReadUInt();
            zflevel = r.ReadUInt();

            uint itemCount = r.ReadUInt();
            // Each fighter is built fresh before its Deserialize runs. That matters because
            // stKFFighter.Deserialize appends to its skill and compose lists.
            for (uint i = 0; i < itemCount; i++)
            {
                stKFFighter x = new stKFFighter();
                x.Deserialize(r);
                fighterlist.Add(x);
            }
            // Read last, mirroring Serialize. It must consume exactly what A_StQLInfo.Serialize
            // wrote.
            qlfighter.Deserialize(r);
        }
    }

    /// <summary>
    /// Partnerlist is declared first, but the wire carries dressid, name and robot first, then the
    /// partner count and each OnePartner.
    /// </summary>
    class stKFLookPlayerData
    {
        internal List<OnePartner> partnerlist = new List<OnePartner>();
        internal uint dressid;
        internal string name;
        internal bool robot;

        internal void Serialize(GaldevioPacket w)
        {
            w.Write(dressid);
            w.Write(name);
            // A bool is written here and read back with ReadBool, so its width on the wire is
            // whatever GaldevioPacket uses for bool on both sides.
            w.Write(robot);

            w.Write((uint)partnerlist.Count);
            // Each OnePartner writes itself, so the partner layout is whatever
            // OnePartner.Serialize defines. OnePartner.Deserialize must read back exactly that
            // much.
            foreach (OnePartner opart in partnerlist)
            {
                opart.Serialize(w);
            }
        }

        internal void Deserialize(GaldevioPacket r)
        {
            dressid = r.ReadUInt();
            name = r.ReadString();
            robot = r.ReadBool();

            uint itemCount = r.ReadUInt();
            for (uint i = 0; i < itemCount; i++)
            {
                // A new OnePartner is made for each entry and filled from the stream before it is
                // added.
                OnePartner opart = new OnePartner();
                opart.Deserialize(r);
                partnerlist.Add(opart);
            }
        }
    }

    /// <summary>
    /// Has the same ten fields as stKFTargetItem, but here servername comes before gsid, while
    /// stKFTargetItem writes gsid first. A stream written by one cannot be read by the other.
    /// </summary>
    class stKFPlayerItem
    {
        internal string name;
        internal string playerId;
        internal string servername;
        internal uint gsid;
        internal byte camp;
        internal uint model;
        internal byte color;
        internal uint jifen;
        internal uint zdl;
        internal string formationshow;

        internal void Serialize(GaldevioPacket w)
        {
            w.Write(name);
            w.Write(playerId);
            w.Write(servername);
            w.Write(gsid);
            w.Write(camp);
            w.Write(model);
            w.Write(color);
            w.Write(jifen);
            w.Write(zdl);
            w.Write(formationshow);
        }

        internal void Deserialize(GaldevioPacket r)
        {
            name = r.ReadString();
            playerId = r.ReadString();
            servername = r.ReadString();
            gsid = r.ReadUInt();
            camp = r.ReadByte();
            model = r.ReadUInt();
            color = r.ReadByte();
            jifen = r.ReadUInt();
            zdl = r.ReadUInt();
            formationshow = r.ReadString();
        }
    }

    /// <summary>
    /// Camp leads this record. Unlike the other sort records it has no playerId, and its eight
    /// fields have a fixed order and no lists.
    /// </summary>
    class stKFSortFirstItem
    {
        internal byte camp;
        internal string name;
        internal byte color;
        internal uint gsid;
        internal string servername;
        internal uint jifen;
        internal uint icon;
        internal byte vip;

        internal void Serialize(GaldevioPacket w)
        {
            w.Write(camp);
            w.Write(name);
            w.Write(color);
            w.Write(gsid);
            w.Write(servername);
            w.Write(jifen);
            w.Write(icon);
            w.Write(vip);
        }

        internal void Deserialize(GaldevioPacket r)
        {
            camp = r.ReadByte();
            name = r.ReadString();
            color = r.ReadByte();
            gsid = r.ReadUInt();
            servername = r.ReadString();
            jifen = r.ReadUInt();
            icon = r.ReadUInt();
            vip = r.ReadByte();
        }
    }

    /// <summary>
    /// Eleven fields in declaration order, with camp and vip as bytes at the end. Deserialize reads
    /// them with ReadByte in the same positions.
    /// </summary>
    class stKFSortItem
    {
        internal string playerId;
        internal string name;
        internal uint icon;
        internal byte color;
        internal uint gsid;
        internal string servername;
        internal uint zdl;
        internal uint jifen;
        internal uint wintime;
        internal byte camp;
        internal byte vip;

        internal void Serialize(GaldevioPacket w)
        {
            w.Write(playerId);
            w.Write(name);
            w.Write(icon);
            w.Write(color);
            w.Write(gsid);
            w.Write(servername);
            w.Write(zdl);
            w.Write(jifen);
            w.Write(wintime);
            w.Write(camp);
            w.Write(vip);
        }

        internal void Deserialize(GaldevioPacket r)
        {
            playerId = r.ReadString();
            name = r.ReadString();
            icon = r.ReadUInt();
            color = r.ReadByte();
            gsid = r.ReadUInt();
            servername = r.ReadString();
            zdl = r.ReadUInt();
            jifen = r.ReadUInt();
            wintime = r.ReadUInt();
            camp = r.ReadByte();
            vip = r.ReadByte();
        }
    }

    /// <summary>
    /// Color is a uint here and is written straight after gsid. The two plain uints, value and
    /// value1, close the record.
    /// </summary>
    class stKFSortPlayerData
    {
        internal string playerId;
        internal string name;
        internal uint icon;
        internal uint model;
        internal uint gsid;
        internal uint color;
        internal string servername;
        internal uint level;
        internal byte vip;
        internal uint zdl;
        internal uint value;
        internal uint value1;

        internal void Serialize(GaldevioPacket w)
        {
            w.Write(playerId);
            w.Write(name);
            w.Write(icon);
            w.Write(model);
            w.Write(gsid);
            w.Write(color);
            w.Write(servername);
            w.Write(level);
            w.Write(vip);
            w.Write(zdl);
            w.Write(value);
            w.Write(value1);
        }

        internal void Deserialize(GaldevioPacket r)
        {
            playerId = r.ReadString();
            name = r.ReadString();
            icon = r.ReadUInt();
            model = r.ReadUInt();
            gsid = r.ReadUInt();
            color = r.ReadUInt();
            servername = r.ReadString();
            level = r.ReadUInt();
            vip = r.ReadByte();
            zdl = r.ReadUInt();
            value = r.ReadUInt();
            value1 = r.ReadUInt();
        }
    }

    /// <summary>
    /// Same fields as stKFPlayerItem, but gsid is written before servername, so the two layouts
    /// must not be swapped.
    /// </summary>
    class stKFTargetItem
    {
        internal string name;
        internal string playerId;
        internal uint gsid;
        internal string servername;
        internal byte camp;
        internal uint model;
        internal byte color;
        internal uint jifen;
        internal uint zdl;
        internal string formationshow;

        internal void Serialize(GaldevioPacket w)
        {
            w.Write(name);
            w.Write(playerId);
            w.Write(gsid);
            w.Write(servername);
            w.Write(camp);
            w.Write(model);
            w.Write(color);
            w.Write(jifen);
            w.Write(zdl);
            w.Write(formationshow);
        }

        internal void Deserialize(GaldevioPacket r)
        {
            name = r.ReadString();
            playerId = r.ReadString();
            gsid = r.ReadUInt();
            servername = r.ReadString();
            camp = r.ReadByte();
            model = r.ReadUInt();
            color = r.ReadByte();
            jifen = r.ReadUInt();
            zdl = r.ReadUInt();
            formationshow = r.ReadString();
        }
    }

    /// <summary>
    /// The smallest ranking record: gsid as a uint, then playerId and name as strings.
    /// </summary>
    class stKFTop50Item
    {
        internal uint gsid;
        internal string playerId;
        internal string name;

        internal void Serialize(GaldevioPacket w)
        {
            w.Write(gsid);
            w.Write(playerId);
            w.Write(name);
        }

        internal void Deserialize(GaldevioPacket r)
        {
            gsid = r.ReadUInt();
            playerId = r.ReadString();
            name = r.ReadString();
        }
    }

    /// <summary>
    /// The six hp values are separate uint fields, not a list. Exactly six are written and read
    /// every time, with no count in front, and as uints they cannot be negative.
    /// </summary>
    class stMBossHP
    {
        internal string bossguid;
        internal uint bossid;
        internal uint level;
        internal uint hp1;
        internal uint hp2;
        internal uint hp3;
        internal uint hp4;
        internal uint hp5;
        internal uint hp6;

        internal void Serialize(GaldevioPacket w)
        {
            w.Write(bossguid);
            w.Write(bossid);
            w.Write(level);
            w.Write(hp1);
            w.Write(hp2);
            w.Write(hp3);
            w.Write(hp4);
            w.Write(hp5);
            w.Write(hp6);
        }

        internal void Deserialize(GaldevioPacket r)
        {
            bossguid = r.ReadString();
            bossid = r.ReadUInt();
            level = r.ReadUInt();
            hp1 = r.ReadUInt();
            hp2 = r.ReadUInt();
            hp3 = r.ReadUInt();
            hp4 = r.ReadUInt();
            hp5 = r.ReadUInt();
            hp6 = r.ReadUInt();
        }
    }

    /// <summary>
    /// Level is a byte, so it holds 0 to 255, and exp follows as a uint.
    /// </summary>
    class stMaidGift
    {
        internal byte level;
        internal uint exp;

        internal void Serialize(GaldevioPacket w)
        {
            w.Write(level);
            w.Write(exp);
        }

        internal void Deserialize(GaldevioPacket r)
        {
            level = r.ReadByte();
            exp = r.ReadUInt();
        }
    }

    /// <summary>
    /// Five byte fields, so the record always has the same fixed layout and no count is needed.
    /// </summary>
    class stMaidKnead
    {
        internal byte times;
        internal byte chest1;
        internal byte chest2;
        internal byte chest3;
        internal byte chest4;

        internal void Serialize(GaldevioPacket w)
        {
            w.Write(times);
            w.Write(chest1);
            w.Write(chest2);
            w.Write(chest3);
            w.Write(chest4);
        }

        internal void Deserialize(GaldevioPacket r)
        {
            times = r.ReadByte();
            chest1 = r.ReadByte();
            chest2 = r.ReadByte();
            chest3 = r.ReadByte();
            chest4 = r.ReadByte();
        }
    }

    /// <summary>
    /// Level, status and way are bytes. Exp and lefttime are uints.
    /// </summary>
    class stMaidTogether
    {
        internal byte level;
        internal uint exp;
        internal byte status;
        internal byte way;
        internal uint lefttime;

        internal void Serialize(GaldevioPacket w)
        {
            w.Write(level);
            w.Write(exp);
            w.Write(status);
            w.Write(way);
            w.Write(lefttime);
        }

        internal void Deserialize(GaldevioPacket r)
        {
            level = r.ReadByte();
            exp = r.ReadUInt();
            status = r.ReadByte();
            way = r.ReadByte();
            lefttime = r.ReadUInt();
        }
    }

    /// <summary>
    /// Three scalar fields followed by a count-prefixed list of uint parameters.
    /// </summary>
    class stMissionCDInfo
    {
        /// <summary>
        /// Row states of the mission screen: State 1 (in progress) shows as TODO when the mission
        /// has a go-to target, 2 is ready to collect and 3 collected.
        /// </summary>
        internal enum MissionState
        {
            TODO = 0,
            CAN_GET = 2,
            DONE = 3,
        }

        internal uint Type;
        internal uint DefineID;
        /// <summary>
        /// State is a raw byte, not a MissionState, so comparisons need a cast. For example, State
        /// == (byte)MissionState.CAN_GET holds when 2 was read. A value with no enum member is kept
        /// as it is.
        /// </summary>
        internal byte State;
        internal List<uint> Param = new List<uint>();

        internal void Serialize(GaldevioPacket w)
        {
            w.Write(Type);
            w.Write(DefineID);
            w.Write(State);
            // The count goes first, then each parameter. Param = [5, 10] writes 2, 5, 10.
            w.Write((uint)Param.Count);
            foreach (uint p in Param)
            {
                w.Write(p);
            }
        }

        internal void Deserialize(GaldevioPacket r)
        {
            Type = r.ReadUInt();
            DefineID = r.ReadUInt();
            State = r.ReadByte();
            // A count of 0 leaves Param as it was. Otherwise the read values are appended after
            // any entries already there.
            uint cnt = r.ReadUInt();
            for (uint i = 0; i < cnt; ++i)
            {
                Param.Add(r.ReadUInt());
            }
        }
    }

    /// <summary>
    /// Nine fields, with strings in the second and sixth positions and uints everywhere else.
    /// </summary>
    class stMonsterUpCome
    {
        internal uint upid;
        internal string ownerid;
        internal uint shared;
        internal uint maxhp;
        /// <summary>
        /// Maxhp and curhp are independent uints here. Nothing in these methods keeps curhp at or
        /// below maxhp.
        /// </summary>
        internal uint curhp;
        internal string ownername;
        internal uint cretime;
        internal uint monsterlevel;
        internal uint onwerdefid;

        internal void Serialize(GaldevioPacket w)
        {
            w.Write(upid);
            w.Write(ownerid);
            w.Write(shared);
            w.Write(maxhp);
            w.Write(curhp);
            w.Write(ownername);
            w.Write(cretime);
            w.Write(monsterlevel);
            w.Write(onwerdefid);
        }

        internal void Deserialize(GaldevioPacket r)
        {
            upid = r.ReadUInt();
            ownerid = r.ReadString();
            shared = r.ReadUInt();
            maxhp = r.ReadUInt();
            curhp = r.ReadUInt();
            ownername = r.ReadString();
            cretime = r.ReadUInt();
            monsterlevel = r.ReadUInt();
            onwerdefid = r.ReadUInt();
        }
    }

    /// <summary>
    /// Change is a signed int, written with the int overload and read with ReadInt, so a value such
    /// as -50 comes back as -50. An unsigned read would not give back -50.
    /// </summary>
    class stPlayerMoneyModify
    {
        internal uint mtype;
        internal int change;

        internal void Serialize(GaldevioPacket w)
        {
            w.Write(mtype);
            w.Write(change);
        }

        internal void Deserialize(GaldevioPacket r)
        {
            mtype = r.ReadUInt();
            change = r.ReadInt();
        }
    }

    /// <summary>
    /// A player id string followed by a uint rank.
    /// </summary>
    class stSortRewardItem
    {
        internal string playerid;
        internal uint rank;
        internal void Serialize(GaldevioPacket w)
        {
            w.Write(playerid);
            w.Write(rank);
        }

        internal void Deserialize(GaldevioPacket r)
        {
            playerid = r.ReadString();
            rank = r.ReadUInt();
        }
    }

    /// <summary>
    /// A rank range plus its reward list. Nothing here checks that startRank is at most endRank.
    /// </summary>
    class topChargeRankShow
    {
        internal uint startRank;
        internal uint endRank;
        internal List<OneReward> reward = new List<OneReward>();

        internal void Serialize(GaldevioPacket w)
        {
            w.Write(startRank);
            w.Write(endRank);
            // The reward count is written first, then each OneReward serializes itself. An empty
            // list writes only 0.
            w.Write((uint)reward.Count);
            foreach (OneReward phase in reward)
            {
                phase.Serialize(w);
            }
        }

        internal void Deserialize(GaldevioPacket r)
        {
            startRank = r.ReadUInt();
            endRank = r.ReadUInt();
            uint rewardCount = r.ReadUInt();
            for (uint i = 0; i < rewardCount; ++i)
            {
                // A fresh OneReward per entry, filled by its own Deserialize before it is
                // appended.
                OneReward oneReward = new OneReward();
                oneReward.Deserialize(r);
                reward.Add(oneReward);
            }
        }
    }
