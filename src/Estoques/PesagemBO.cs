namespace Domain.Estoques
{
  // A pesagem (romaneio de balança) vinculada à nota.
  public class PesagemBO : BasicBO
  {
  }
}
