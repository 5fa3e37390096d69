using System;
using UnityEngine;

// plays one turn as the host: a pull from the input target, the launch, a block hit, the landings
public static class Program
{
    public static void Main()
    {
        Scene scene = new Scene();
        GameController game = MonoSingleton<GameController>.Instance;

        // pressed on the input target and pulled down and to the right
        Scene.Drag(new Vector3(540, 400, 0), new Vector3(560, 300, 0));
        Console.WriteLine("guides shown while pulling: " + scene.GuidesShown());

        Scene.Release();
        for (int i = 0; i < 10; i++)
        {
            Engine.Frame(0.05f);
        }
        Console.WriteLine("guides shown after the release: " + scene.GuidesShown());
        foreach (Ball ball in game.Ballz)
        {
            Console.WriteLine("ball velocity: " + ball.GetComponent<Rigidbody2D>().velocity);
        }

        scene.block.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = game.Ballz[0].gameObject });
        Console.WriteLine("block health: " + scene.block.Health + ", block score: " + game.BlockScore);

        foreach (Ball ball in game.Ballz)
        {
            ball.gameObject.SendMessage("OnTriggerEnter2D", scene.deadZone);
        }
        Console.WriteLine("turn over: " + !game.BallLaunched + ", ball at " + game.Ballz[0].transform.position);
    }
}
