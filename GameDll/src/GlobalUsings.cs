// Types declared in these namespaces are used unqualified across the game.
global using Net;
global using EG;
global using Message.Data.AI;
// ActivityTuangou casts its packets to Packet before sending them.
global using Packet = ISerializePacket;
