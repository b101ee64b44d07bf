/*
 * Tip declaration rules with three aliases: NoTips, ChargedTipsOnly and Custom share the values of
 * None, GreaterCreditCardTips and GreaterCreditCardTipsLessTipShareOwed.
 */
namespace Renrotec.DAL.Commons.Enumerators
{
  public enum TipDeclarationRuleEnum
  {
    None = 0,
    GreaterCreditCardTips = 1,
    GreaterCreditCardTipsLessTipShareOwed = 2,
    FinalizeCashOutWithoutApplyingTipShareRule = 3,
    NoTips = None,
    ChargedTipsOnly = GreaterCreditCardTips,
    Custom = GreaterCreditCardTipsLessTipShareOwed
  }
}
