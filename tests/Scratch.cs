using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;
[Collection("engine")]
public class Scratch
{
    readonly ITestOutputHelper o;
    public Scratch(ITestOutputHelper o) { this.o = o; }
    [Fact]
    public void Explore()
    {
        G.Fresh();
        Core.gameManager.GoToScene("Bunker1");
        G.Until(() => G.Scene == "Bunker1" && Core.player != null && Core.hud != null);
        G.Do("wait 0.5");
        var g = Core.proceduralGenerate;
        o.WriteLine("player " + Core.player.transform.position + " room " + (Core.player.curentRoom?.name));
        foreach (var r in g.rooms)
            o.WriteLine($"room {r.name} idx {r.leaf.roomContainer.indexConfig} pos {r.transform.position} leaf {r.leaf.position.x},{r.leaf.position.y} {r.leaf.width}x{r.leaf.height} active {r.gameObject.activeSelf} open {r.isOpened} loot {r.lootObject.Count} enemies {string.Join(",", r.enemyOnRoom.Select(e => e.name + e.position))} halls {r.leaf.halls.Count}");
        o.WriteLine(G.Out.ToString().Substring(0, Math.Min(3000, G.Out.ToString().Length)));
    }
}
