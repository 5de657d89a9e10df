/*
 * Lists payment providers, implicitly numbered 0 to 2 in declaration order.
 */
namespace Bratera.Service.Common
{
    public enum PaymentProviderType
    {
        Payline,
        Stripe,
        Apple
    }
}
