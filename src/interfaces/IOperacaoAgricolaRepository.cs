/*
 * Declares a listing of agricultural operations that takes no filter arguments.
 */
using System.Collections.Generic;
using Domain.ControleAgricola;

namespace Domain.interfaces
{
  public interface IOperacaoAgricolaRepository
  {
    List<OperacaoAgricolaBO> Lista();
  }
}
