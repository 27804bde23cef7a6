/*
 * Business object type that adds no members of its own to BasicBO.
 */
namespace Domain.Estoques
{
  public class JustificativaDeDiferencaDePesagemBO : BasicBO
  {
  }
}
