/*
 * Declares a listing of operators that takes no filter arguments.
 */
using System.Collections.Generic;
using Domain.ControleAgricola;

namespace Domain.interfaces
{
  public interface IOperadorRepository
  {
    List<OperadorBO> ListaOperadores();
  }
}
