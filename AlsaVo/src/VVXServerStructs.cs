// The structs and codes of 006's OBJECTMAP.cs and callback_code.cs are compiled into this
// assembly under their own namespace VVXServer; these aliases let namespace AlsaVo use them.
global using C_context_t = VVXServer.C_context_t;
global using C_checkbox_t = VVXServer.C_checkbox_t;
global using callback_code = VVXServer.callback_code;
