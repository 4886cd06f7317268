/*
 * Checks that an ItemCarrier lifts the first child of cxfjlb, holds it 2.5 above itself and
 * destroys it at a destination 20 along z.
 */
using UnityEngine;
using Xunit;

public class ItemCarrierTests : EngineTest
{
    [Fact]
    public void CarriesTheFirstItemToDestinationAndDestroysIt()
    {
        GameObject source = Make("cxfjlb");
        GameObject item = Make("item", source);
        item.transform.position = new Vector3(10, 0, 0);
        // Both children are 10 from the origin, so the first in order is expected.
        Make("other", source).transform.position = new Vector3(-10, 0, 0);
        ItemCarrier carrier = Add<ItemCarrier>("carrier");
        carrier.transform.position = new Vector3(0, 1, 0);
        carrier.Destination = Make("dest");
        carrier.Destination.transform.position = new Vector3(0, 0, 20);
        Frames(20);
        Assert.True(carrier.IsCarrying);
        Assert.Same(item, carrier.CarriedItem);
        Assert.Equal(carrier.transform.position + new Vector3(0, 2.5f, 0), item.transform.position);
        Frames(20);
        Assert.True(item == null);
        // A destroyed object only compares equal to null; its transform still reads its last
        // position.
        Assert.True(item.transform.position.z > 19);
    }
}
